/*
 * Runs the side-view boss fights frame by frame and checks how each one ends. The frog, the king
 * and the ninja each get a RuntimeAnimatorController of states, behaviours and transitions, then a
 * body from Boss that carries it with stats, a projectile prefab and an inactive exit. Tests
 * advance time with Engine.Step through StepUntil and read the animator's current state with In.
 * They call the methods that animation events would call by SendMessage. InScene places the boss
 * at a chosen build index, which the scene-flag tests depend on, and every test begins with
 * World.New.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests
{
    /// <summary>
    /// The frog's GroundTrigger gets the mask 1 &lt;&lt; 10 = 1024, and the ground built in Boss is
    /// put on this same layer so that mask matches it.
    /// </summary>
    const int GroundLayer = 10;

    /// <summary>Registers the build list up to the boss's scene and loads it, so buildIndex matches.</summary>
    static void InScene(int index, Action build)
    {
        // For index 10 this registers Scene0 to Scene9 with empty builders, so Boss becomes entry
        // 10 and its buildIndex is 10.
        for (int i = 0; i < index; i++) SceneManager.Register("Scene" + i, () => { });
        SceneManager.Register("Boss", build);
        // Loading by index runs build for the boss scene, and the step after it lets the frame
        // finish before callers read what build assigned to their captured variables.
        SceneManager.LoadScene(index);
        Engine.Step();
    }

    /// <summary>
    /// True while the DialogueManager's first grandchild (child 0 of child 0) is active; the frog
    /// test uses it to see that the flashback dialogue opened.
    /// </summary>
    static bool Panel() => DialogueManager.instance.transform.GetChild(0).GetChild(0).gameObject.activeSelf;

    static void StepUntil(Func<bool> done, int max = 500)
    {
        // Checks done before each step and stops at the first true, taking at most max steps; the
        // assert then fails the test if the condition still does not hold.
        for (int i = 0; i < max && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    /// <summary>
    /// Compares the state playing on layer 0 by name, so it turns true only once a transition has
    /// entered that state.
    /// </summary>
    static bool In(GameObject go, string state) => go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>A boss body as its side-view scene holds it: animator, body, box, FlipGraphic_Enemy
    /// and stats, standing on the ground.</summary>
    static GameObject Boss<TStats>(Vector3 at, RuntimeAnimatorController c, GameObject exit, GameObject projectile = null)
        where TStats : BossStats, new()
    {
        // The ground is a 40-wide box one unit under the boss on GroundLayer: the boss box's
        // bottom at -0.5 meets the ground's top at -0.5, so a landed boss rests at y 0, as the
        // frog jump test expects.
        World.Make("Ground", null, at - Vector3.up).Add<BoxCollider2D>(b => b.size = new Vector2(40, 1)).gameObject.layer = GroundLayer;
        GameObject boss = World.Make("Boss", null, at);
        boss.layer = World.EnemyLayer;
        Animator animator = boss.Add<Animator>(a => a.runtimeAnimatorController = c);
        boss.Add<Rigidbody2D>();
        boss.Add<BoxCollider2D>(b => b.size = Vector2.one);
        boss.Add<FlipGraphic_Enemy>(f =>
        {
            f.projectile = projectile;
            // The attack point sits one unit left of the body and goes to FlipGraphic_Enemy
            // together with the projectile prefab.
            f.attackPoint = World.Make("AttackPoint", boss.transform, at + Vector3.left).transform;
        });
        boss.Add<TStats>(s =>
        {
            // 25 is the default health: the king test raises it to 45, the ninja test sets 20, and
            // the scene-flag test kills with exactly 25 damage.
            s.maxHealth = 25;
            s.enemy = boss.transform;
            s.animator = animator;
            s.exit = exit;
            // Each boss gets a prefab whose BossSpriteDialogue holds a one-sentence flashback;
            // tests look for that component after a death, and the frog test fires its
            // AnimationEvent to open the dialogue panel.
            s.dialougueSprite = World.Prefab("BossSprite", g => g.Add<BossSpriteDialogue>(d => d.flashBackDialogue = new DialogueScript { sentences = new[] { "Why?" } }));
        });
        return boss;
    }

    static GameObject Exit()
    {
        GameObject exit = World.Make("Exit");
        // The exit starts inactive, and tests assert that it turns active once the boss is dead;
        // in the ninja test that happens only after the last clone.
        exit.SetActive(false);
        return exit;
    }

    /// <summary>
    /// Speed goes to both the bullet and its reflected copy. The frog uses -5, and its test waits
    /// for the bullet's x to fall below 0.95, so here the sign sets the direction.
    /// </summary>
    static GameObject Bullet(float speed) => World.Prefab("Bullet", b =>
    {
        b.layer = World.EnemyLayer;
        b.Trigger(0.2f);
        b.Add<BulletMovement>(m => m.speed = speed);
        b.Add<BulletStats>(s =>
        {
            // The bullet has 20 health of its own and must be removed by the player's swing in the
            // frog test; its sparks prefab then spawns the Reflected bullet, which carries no
            // stats.
            s.maxHealth = 20;
            s.enemy = b.transform;
            s.sparks = World.Prefab("Sparks", p => p.Add<Sparks>(k => k.bulletPrefab = World.Prefab("Reflected", r =>
            {
                r.Trigger(0.2f);
                r.Add<BulletMovement>(m => m.speed = speed);
            })));
        });
    });

    static GameObject Frog(Vector3 at, GameObject exit)
    {
        var c = new RuntimeAnimatorController();
        // Walk moves the frog at speed 5 until the Attack trigger or isJumping. Attack and Jump go
        // back to Walk after an exit time of 1, and Jump does so only once isGrounded is true
        // again.
        AnimatorState walk = c.AddState("Walk", 1f, new FrogWalk { speed = 5 });
        AnimatorState attack = c.AddState("Attack", 0.5f);
        AnimatorState jump = c.AddState("Jump", 0.5f, new FrogJump { jumpFrequencyTimeHolder = 0.2f, jumpForceX = 50, jumpForceY = 100 });
        c.AddTransition(walk, attack).When("Attack");
        c.AddTransition(attack, walk).AfterExit(1f);
        c.AddTransition(walk, jump).When("isJumping");
        c.AddTransition(jump, walk).WhenBool("isGrounded", true).AfterExit(1f);
        GameObject frog = Boss<FrogBossStats>(at, c, exit, Bullet(-5));
        // The mask 1 << GroundLayer = 1024 selects only the ground layer for the isGrounded check.
        frog.Add<GroundTrigger>(g => g.groundLayer = 1 << GroundLayer);
        return frog;
    }

    [Fact]
    public void FrogShootsAndDiesOnlyToItsReflectedBullet()
    {
        World.New();
        GameObject exit = null, frog = null;
        // Build index 10 is the frog's own scene, so its death here sets hasFrogLegs; the theory
        // below checks that the flag stays unset elsewhere.
        InScene(10, () =>
        {
            World.Level();
            exit = Exit();
            frog = Frog(new Vector3(6, 0), exit);
        });

        StepUntil(() => In(frog, "Attack"));
        // Walking from x 6, the frog must enter Attack between x 2.7 and 3.01 and be grounded.
        Assert.InRange(frog.transform.position.x, 2.7f, 3.01f);
        Assert.True(frog.GetComponent<Animator>().GetBool("isGrounded"));
        // Attack is sent as its animation event would call it, so a Bullet(Clone) exists to be
        // found.
        frog.SendMessage("Attack");
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        StepUntil(() => bullet.transform.position.x < 0.95f);
        // Once the bullet passes x 0.95, a single J swing must destroy it.
        World.Tap(KeyCode.J);
        Assert.True(bullet == null);
        // The Sparks event spawns the reflected bullet, which must kill the frog within 100
        // frames; the exit, the flag and the player's untouched 100 health are then checked.
        UnityEngine.Object.FindObjectOfType<Sparks>().SendMessage("AnimationEvent");
        StepUntil(() => frog == null, 100);
        Assert.True(exit.activeSelf);
        Assert.True(GameManager.instance.hasFrogLegs);
        Assert.Equal(100, PlayerStats.instance.currentHealth);
        // Firing the dialogue sprite's event must open the panel.
        UnityEngine.Object.FindObjectOfType<BossSpriteDialogue>().SendMessage("AnimationEvent");
        Assert.True(Panel());
    }

    [Fact]
    public void KingTakesDamageOnlyThroughKnockedBagsAndCoins()
    {
        World.New();
        GameObject exit = null, king = null;
        InScene(8, () =>
        {
            World.Level();
            exit = Exit();
            var c = new RuntimeAnimatorController();
            AnimatorState walk = c.AddState("Walk", 1f, new King_Walk { speed = 1, startwaitTime = 0.5f });
            AnimatorState attack = c.AddState("Attack", 0.5f, new KingProjectile());
            AnimatorState knock = c.AddState("Knockback", 0.3f, new KingKnockback { speed = 2 });
            c.AddTransition(walk, attack).When("Attack");
            c.AddTransition(attack, walk).AfterExit(1f);
            // This transition has no source state; the test expects Knockback right after the bag
            // lands while the king is in Attack.
            c.AddTransition(null, knock).When("Hurt");
            c.AddTransition(knock, walk).AfterExit(1f);
            GameObject bag = World.Prefab("MoneyBag", b =>
            {
                b.Trigger(0.25f);
                b.Add<MoneyBag>(m => m.coins = World.Prefab("Coins", k => k.Trigger(0.25f).Add<Coins>()));
            });
            king = Boss<KingBossStats>(new Vector3(6, 0), c, exit, bag);
            // 45 health makes the fight two hits: the bag's 25 leaves 20, and a later hit must
            // take the remaining 20.
            king.GetComponent<KingBossStats>().maxHealth = 45;
        });
        KingBossStats stats = king.GetComponent<KingBossStats>();
        World.Tap(KeyCode.D); // the player faces the king

        StepUntil(() => In(king, "Attack"));
        // Starting from x 6 at speed 1, the king enters Attack between x 2.3 and 2.6.
        Assert.InRange(king.transform.position.x, 2.3f, 2.6f);
        king.SendMessage("Attack");
        // The first K must lower health within 20 frames, and the drop has to come from the
        // knocked bag.
        World.Tap(KeyCode.K);
        StepUntil(() => stats.currentHealth < 45, 20);
        Assert.Equal(20, stats.currentHealth); // the bag's 25
        Engine.Step(5);
        Assert.True(GameObject.Find("Knife(Clone)") == null);
        Assert.Equal(20, stats.currentHealth); // the knife flew on into a closed guard
        Assert.True(In(king, "Knockback"));
        // The bag's event spawns the coins prefab that is found next.
        GameObject.Find("MoneyBag(Clone)").SendMessage("AnimationEvent");

        GameObject coin = GameObject.Find("Coins(Clone)");
        coin.transform.position = king.transform.position; // the coins fall onto the king
        // Three seconds pass with the coin on the king before its event fires; the second K must
        // then end the remaining 20 health within 50 frames.
        World.Seconds(3);
        coin.SendMessage("AnimationEvent");
        World.Tap(KeyCode.K);
        StepUntil(() => king == null, 50);
        Assert.True(exit.activeSelf);
        // Scene 8 is the king's own, so his death sets destroyedStatue.
        Assert.True(GameManager.instance.destroyedStatue);
        Assert.Equal(100, PlayerStats.instance.currentHealth);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BossSpriteDialogue>());
    }

    [Fact]
    public void NinjaRespawnsThroughSmokeUntilItsClonesAreSpent()
    {
        World.New();
        World.Level();
        GameObject exit = Exit();
        // totalClones 1 allows one respawn, so the original and one clone make two deaths in all.
        World.Make("NinjaSpawn", null, new Vector3(6, 0)).Add<NinjaSpawn>(n => { n.totalClones = 1; n.exit = exit; });
        var c = new RuntimeAnimatorController();
        AnimatorState walk = c.AddState("Walk", 1f, new Ninja_Walk { startwaitTime = 1 });
        AnimatorState attack = c.AddState("Attack", 0.4f);
        AnimatorState dash = c.AddState("BackDash", 0.2f, new Ninja_BackDash());
        AnimatorState tired = c.AddState("Exhaustion", 1.5f, new Ninja_Exhaustion());
        c.AddTransition(walk, attack).When("Attack");
        c.AddTransition(attack, dash).AfterExit(1f);
        c.AddTransition(dash, tired).AfterExit(1f);
        c.AddTransition(tired, walk).AfterExit(1f);
        // Engine.Prefab turns the built body into the prefab that Instantiate and SmokeCloudNinja
        // copy, so health and smoke clouds are set on it before the first copy is made.
        GameObject ninja = Engine.Prefab(Boss<NinjaStats>(new Vector3(6, 0), c, exit));
        NinjaStats prefab = ninja.GetComponent<NinjaStats>();
        prefab.maxHealth = 20;
        prefab.regularSmokeCloud = World.Prefab("Smoke");
        // The spawn smoke holds the prefab itself, so a respawned ninja is a fresh copy of it.
        prefab.ninjaSpawnSmokeCloud = World.Prefab("SpawnSmoke", s => s.Add<SmokeCloudNinja>(k => k.ninja = ninja));
        GameObject live = UnityEngine.Object.Instantiate(ninja);

        for (int death = 1; death <= 2; death++)
        {
            StepUntil(() => In(live, "Attack"));
            live.SendMessage("NinjaAttack");
            // Each ninja attack takes 25: the player is at 75 after the first round's attack and
            // at 50 after the second's.
            Assert.Equal(100 - 25 * death, PlayerStats.instance.currentHealth);
            StepUntil(() => In(live, "Exhaustion"));
            // By Exhaustion, after its back dash, the ninja must stand between 0.5 left of and 1.2
            // right of the player.
            Assert.InRange(live.transform.position.x - PlayerMovement.instance.transform.position.x, -0.5f, 1.2f);
            CreatureTests.Strike(live); // the player steps out beside the standing ninja
            Assert.True(live == null);
            // The smoke is looked up before the step; one step later it still exists only after
            // the first death.
            SmokeCloudNinja smoke = UnityEngine.Object.FindObjectOfType<SmokeCloudNinja>();
            Engine.Step();
            Assert.Equal(death < 2, smoke != null);
            Assert.Equal(death == 2, exit.activeSelf); // opens once the last clone is dead
            if (death == 2) break;
            // These messages call what the cloud's animation events would: copy the ninja prefab,
            // then remove the cloud.
            smoke.SendMessage("InstantiateNinja");
            smoke.SendMessage("DestroyCloud");
            live = GameObject.Find("Boss(Clone)");
            Engine.Step();
            Assert.True(smoke == null);
            Assert.True(live.transform.position == new Vector3(6, 0)); // on its ground
        }
        // Both deaths are counted: with totalClones 1 the spawner ends at 2.
        Assert.Equal(2, UnityEngine.Object.FindObjectOfType<NinjaSpawn>().ninjaCounter);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BossSpriteDialogue>());
    }

    [Fact]
    public void BossGuardOpensForOneHitPerCoin()
    {
        World.New();
        World.Level();
        // With maxHealth 100 and the guard closed, the first hit of 30 must be ignored.
        BossStats boss = Boss<BossStats>(new Vector3(6, 0), null, Exit()).GetComponent<BossStats>();
        boss.maxHealth = 100;
        Engine.Step();
        boss.TakeDamage(30);
        Assert.Equal(100, boss.currentHealth);
        // A coin placed on the boss opens the guard; of the next two hits of 30 only one lands,
        // taking health from 100 to 70.
        World.Make("Coin", null, new Vector3(6, 0)).Trigger(0.25f).Add<Coins>();
        Engine.Step();
        boss.TakeDamage(30);
        boss.TakeDamage(30);
        Assert.Equal(70, boss.currentHealth);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(10)]
    public void BossFlagsAreSetOnlyInTheirOwnScene(int scene)
    {
        World.New();
        BossStats boss = null;
        InScene(scene, () =>
        {
            World.Level();
            // Each boss out of its own scene: the frog in the king's (8), the king in the frog's (10).
            GameObject body = scene == 8 ? Boss<FrogBossStats>(new Vector3(6, 0), null, Exit()) : Boss<KingBossStats>(new Vector3(6, 0), null, Exit());
            boss = body.GetComponent<BossStats>();
        });
        boss.isInvulnerable = false; // as a coin leaves it
        // 25 equals the default maxHealth from Boss, so this one hit kills, and the object is gone
        // after the step.
        boss.TakeDamage(25);
        Engine.Step();
        Assert.True(boss == null);
        // Neither flag may be set when a boss dies outside its own scene.
        Assert.False(GameManager.instance.hasFrogLegs || GameManager.instance.destroyedStatue);
    }

    [Fact]
    public void FrogTurnsToThePlayerAndJumpsOffWhenClose()
    {
        World.New();
        // The player stands at x -1 and the frog at x -2.5, 1.5 units to the player's left, close
        // enough that the frog jumps away.
        World.Level(at: new Vector3(-1, 0));
        GameObject frog = Frog(new Vector3(-2.5f, 0), Exit());
        StepUntil(() => In(frog, "Jump"), 50);
        // Five steps into the jump the frog must be airborne and to the left of where it started.
        Engine.Step(5);
        Assert.True(frog.transform.position.y > 0.1f);
        Assert.True(frog.transform.position.x < -2.6f); // pushed by jumpForceX away from the player
        Assert.False(frog.GetComponent<Animator>().GetBool("isGrounded"));
        frog.SendMessage("Attack");
        World.Seconds(0.5f);
        Assert.Equal(80, PlayerStats.instance.currentHealth); // the shot flies toward the player's side
        StepUntil(() => frog.GetComponent<Animator>().GetBool("isGrounded")); // gravity brings it down onto its ground
        // Landing brings y back to 0 within 0.01, and the frog must then walk and attack again.
        Assert.InRange(frog.transform.position.y, -0.01f, 0.01f);
        StepUntil(() => In(frog, "Walk"), 60);
        StepUntil(() => In(frog, "Attack"));
    }
}
