/*
 * Exercises each enemy kind from start to finish in a fresh level: the approach, how it hurts the
 * player (direct hit, clip event, projectile, bleed, knocking prone or felling), retargeting when
 * the player sprite is hidden, stages such as limping or rage, and the drops, score and removal on
 * death. The helpers share one script. Start builds the level and an enemy whose body is the
 * root's first child. FightUntilHurt steps until health falls below 100. Melee moves the body
 * beside the player and swings once with J. DroppedScoredAndRemoved checks what the kill leaves.
 * Stage swaps in a two-state animator so that a bool the stats code sets enters the behaviour
 * under test.
 */
using System;
using Pathfinding;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

public class EnemyTests
{
    // ---- host helpers ----
    static GameObject Body(GameObject root) => root.transform.GetChild(0).gameObject;
    /// <summary>
    /// GetComponentInChildren searches the root as well as its children, so AI and stats components
    /// on the body are found from the root.
    /// </summary>
    static T Of<T>(GameObject root) => root.GetComponentInChildren<T>();
    static PlayerStats P => PlayerStats.instance;

    /// <summary>
    /// Steps one frame at a time and stops as soon as done is true. After the frame limit (600 by
    /// default) it returns without failing, so the assertions that follow catch a condition that
    /// never came.
    /// </summary>
    static void Until(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames; i++) { Engine.Step(); if (done()) return; }
    }

    /// <summary>The enemy steps beside the player's attack point and takes one J hit; the cooldown runs out after.</summary>
    static void Melee(GameObject body)
    {
        // The body is placed at (1, 0), and its velocity is zeroed so it does not slide away
        // between placement and the J swing.
        body.transform.position = new Vector3(1, 0);
        if (body.GetComponent<Rigidbody2D>() != null) body.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        World.Tap(KeyCode.J);
        World.Seconds(PlayerCombat.instance.startTime + 0.1f);
    }

    /// <summary>Runs until the player is hurt, firing the attack clip's event each frame as the clip would.</summary>
    static void FightUntilHurt(GameObject body, string clipEvent = null)
    {
        // When a clip event is given, it is sent before every health check. Enemies that deal
        // damage only on an animation frame therefore get that frame on every step.
        Until(() => { if (clipEvent != null) body.SendMessage(clipEvent); return P.currentHealth < 100; });
    }

    /// <summary>Player sprite hidden for a retarget pass.</summary>
    static void Hide(bool bait = false)
    {
        // Bait is placed at (-5, 0) before the sprite is hidden, so bait-seeking enemies have
        // something to pick. The 1.2-second wait gives retargeting time to run.
        if (bait) World.Make("Bait", null, new Vector3(-5, 0)).Add<Bait>();
        PlayerMovement.instance.randySprite.enabled = false;
        World.Seconds(1.2f);
    }

    /// <summary>The kill left its drops and one point of score; the death clip event, or the
    /// removal delay, then takes the enemy away.</summary>
    static void DroppedScoredAndRemoved(GameObject e, int drops, string clipEvent = null, float delay = 0)
    {
        Assert.Equal(drops, Spawned.Count());
        Assert.Equal(1, GameManager.instance.scoreCount);
        // With a clip event, one step must be enough to remove the enemy. Otherwise the removal
        // delay is waited out in seconds.
        if (clipEvent != null) Body(e).SendMessage(clipEvent);
        if (delay > 0) World.Seconds(delay); else Engine.Step();
        Assert.True(e == null);
    }

    /// <summary>
    /// The controller has a Walk state and one state named after flag, which carries sm. The
    /// transition fires once the bool parameter flag turns true, so it is the enemy's own code
    /// setting that bool that enters the behaviour under test.
    /// </summary>
    static RuntimeAnimatorController Stage(string flag, StateMachineBehaviour sm)
    {
        var c = new RuntimeAnimatorController();
        AnimatorState walk = c.AddState("Walk", 1f);
        c.AddTransition(walk, c.AddState(flag, 1f, sm)).WhenBool(flag, true);
        return c;
    }

    /// <summary>
    /// x sets where the enemy spawns on the y = 0 line. It is 3 unless a test needs the enemy
    /// closer or farther.
    /// </summary>
    static GameObject Start<TAI, TStats>(Action<TAI> ai = null, Action<TStats> stats = null, float x = 3)
        where TAI : EnemyAI, new() where TStats : EnemyStats, new()
    {
        World.New();
        World.Level();
        Engine.Step();
        return World.Enemy(new Vector3(x, 0), ai, stats);
    }

    // ---- J23 ----
    [Fact]
    public void BaseEnemyChasesHitsWalksAwayFromHiddenPlayerAndDies()
    {
        // With 10 damage the player drops from 100 to 90. An x below 3 shows the enemy moved
        // toward lower x before striking. One melee kills the 20-health enemy, which disables its
        // AI and scores one point, and the clip event then removes it.
        GameObject e = Start<EnemyAI, EnemyStats>(a => a.attackDamage = 10, s => s.maxHealth = 20);
        EnemyAI ai = Of<EnemyAI>(e);
        FightUntilHurt(Body(e));
        Assert.Equal(90, P.currentHealth);
        Assert.True(ai.transform.position.x < 3);
        Hide();
        Assert.Same(ai.walkAwayTrans, ai.target);
        Melee(Body(e));
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.False(ai.enabled);
        Body(e).SendMessage("AnimationEvent");
        Engine.Step();
        Assert.True(e == null);
    }

    [Fact]
    public void SlowingTrapCutsSpeedInsideAndRestoresItOutside()
    {
        GameObject e = Start<EnemyAI, EnemyStats>(x: 6);
        EnemyAI ai = Of<EnemyAI>(e);
        // The trap sits on the enemy at (6, 0) with a trigger of radius 1. Inside it, speed falls
        // to 20 and the enemy is listed in enemies. Moving the trap to (20, 20) puts the enemy
        // outside, which restores 200 and empties the list.
        GameObject trap = World.Make("Trap", null, new Vector3(6, 0)).Trigger(1f);
        EnemyMovement slow = trap.Add<EnemyMovement>();
        Engine.Step(2);
        Assert.Equal(20f, ai.speed, 3);
        Assert.Contains(ai, slow.enemies);
        trap.transform.position = new Vector3(20, 20);
        Engine.Step(2);
        Assert.Equal(200f, ai.speed);
        Assert.Empty(slow.enemies);
    }

    // ---- J24 ----
    static void Hedgehog(AlbinoHedgeHogAI a)
    {
        // Shared hedgehog setup: a Light2D for the attack radius, 10 damage and a bleed time of 3.
        a.attackRadiusLight = a.gameObject.Add<Light2D>();
        a.attackDamage = 10;
        a.bleedDamageTime = 3;
    }

    [Fact]
    public void TorchLitTriggerReleasesHedgehogsThatBleedThePlayerAndDropBait()
    {
        World.New();
        World.Level();
        // The prefab is made from a live enemy. Giving Spawned the id "Hog" lets
        // Spawned.Count("Hog") count its copies apart from other drops.
        GameObject prefab = Engine.Prefab(World.Enemy<AlbinoHedgeHogAI, AlbinoHedgeHogStats>(new Vector3(3, 0), Hedgehog, s =>
        {
            s.maxHealth = 20;
            s.baitPickup = World.Drop("BaitPickup");
        }));
        prefab.Add<Spawned>(p => p.id = "Hog");
        Engine.Step();
        // torchUsed is set before the trigger exists. Two hogs are expected (spawnLength 2), and
        // the trigger's circle collider ends disabled.
        PlayerMovement.instance.animator.SetBool("torchUsed", true);
        GameObject trigger = World.Make("HedgeTrigger", null, new Vector3(2, 0)).Trigger(2f);
        trigger.Add<AlbinoHedgeTrigger>(t => { t.spawnLength = 2; t.enemyPrefab = prefab; });
        Engine.Step(2);
        Assert.Equal(2, Spawned.Count("Hog"));
        Assert.False(trigger.GetComponent<CircleCollider2D>().enabled);

        // Instantiated copies carry the "(Clone)" suffix, so Find returns one of the released
        // hogs. Only bounds are asserted here: at least 11 health and 2 food gone.
        GameObject hog = GameObject.Find("Enemy(Clone)");
        FightUntilHurt(Body(hog));
        Assert.True(P.currentHealth <= 89);
        Assert.True(P.currentFood <= 98);
        Assert.NotEmpty(BleedDamageManager.instance.tickTimer);
        Hide(bait: true);
        // With the sprite hidden and bait present, the hog targets the bait rather than walking
        // away. The melee kill leaves a bait pickup behind.
        Assert.Same(Bait.instance.transform, Of<AlbinoHedgeHogAI>(hog).target);
        Melee(Body(hog));
        Assert.NotNull(GameObject.Find("BaitPickup(Clone)"));
        Assert.True(GameManager.instance.scoreCount >= 1);
        Assert.True(hog == null);
    }

    // ---- J25 ----
    [Fact]
    public void CactiShowsHealthBandsAndDiesIntoASpawnAndATeleportItem()
    {
        World.New();
        World.Level();
        GameObject cacti = World.Make("Cacti", null, new Vector3(1, 0));
        // The cacti is built by hand on the enemy layer with no AI component, so only its stats
        // react. At full health they set a light radius of 3 and show image0.
        cacti.layer = World.EnemyLayer;
        SpriteRenderer sr = cacti.Add<SpriteRenderer>();
        cacti.Add<CircleCollider2D>(c => c.radius = 0.6f);
        cacti.Add<CapsuleCollider2D>(); // two colliders, still one hit a swing
        var s = cacti.Add<CactiStats>(c =>
        {
            c.enemy = cacti.transform;
            c.maxHealth = 40;
            c.image0 = new Sprite(); c.image3 = new Sprite();
            c.light = cacti.Add<Light2D>();
            c.cactiSpawn = World.Drop("CactiSpawn");
            c.slimeTeleportItem = World.Drop("SlimeTeleport");
        });
        Engine.Step();
        Assert.Equal(3f, s.light.pointLightOuterRadius, 3);
        Assert.Same(s.image0, sr.sprite);
        // With 40 health, one swing switches the sprite to image3 and a second clears it. That
        // second swing spawns a CactiSpawn and a teleport item, counted as two Spawned copies, and
        // the object lingers five seconds before removal.
        Melee(cacti);
        Assert.Same(s.image3, sr.sprite);
        Melee(cacti);
        Assert.Null(sr.sprite);
        Assert.Equal(2, Spawned.Count());
        World.Seconds(5);
        Assert.True(cacti == null);
    }

    [Fact]
    public void CactiMinionSplitsOnASurvivedHitBleedsThePlayerAndScores()
    {
        GameObject e = Start<CactiSpawnAI, CactiSpawnStats>(a =>
        {
            a.attackRadiusLight = a.gameObject.Add<Light2D>();
            a.attackDamage = 10;
            a.bleedDamageTime = 2;
        }, s => { s.maxHealth = 40; s.spawnLength = 2; s.enemyPrefab = World.Drop("Minion"); });
        // Ten damage with bleed time 2 shows as 89 health, 98 food and one entry of 1 in
        // tickTimer. The same pairing, where a bleed of n leaves n minus one and one extra health
        // point, recurs below for the snail, zombie, baby, wizard and wraith.
        FightUntilHurt(Body(e));
        Assert.Equal(89, P.currentHealth);
        Assert.Equal(98, P.currentFood);
        Assert.Equal(new[] { 1 }, BleedDamageManager.instance.tickTimer);
        // A hit the minion survives splits off spawnLength 2 copies. The killing hit adds none, so
        // the count stays 2, one point is scored and the enemy is gone at once.
        Melee(Body(e));
        Assert.Equal(2, Spawned.Count());
        Melee(Body(e));
        Assert.Equal(2, Spawned.Count());
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.True(e == null);
    }

    // ---- J26 ----
    [Fact]
    public void DungBeetleHitsOnTheClipEventLimpsWhenLowAndDropsAChest()
    {
        GameObject e = Start<DungBeetleAI, DungBeetleStats>(a => a.attackDamage = 10, s =>
        {
            s.maxHealth = 40;
            s.chestPrefab = World.Drop("Chest");
            World.Set(s, "stageTransitionAmount", 20);
        });
        // Limp speed is set to 50. With stageTransitionAmount 20, the first swing, which leaves 20
        // of 40 health, is expected to enter Limp.
        var limp = new DungBeetleSM();
        World.Set(limp, "limpSpeed", 50f);
        Body(e).GetComponent<Animator>().runtimeAnimatorController = Stage("Limp", limp);
        DungBeetleAI ai = Of<DungBeetleAI>(e);
        FightUntilHurt(Body(e), "ApplyDamageEvent");
        Assert.Equal(90, P.currentHealth);
        // applyDamage reads false once the event-driven hit has landed.
        Assert.False(ai.applyDamage);
        Melee(Body(e));
        // While limping, attackDamage and atkRange are both zero, so the beetle has no reach and
        // no damage.
        Assert.Equal(50f, ai.speed);
        Assert.Equal(0, ai.attackDamage);
        Assert.Equal(0f, ai.atkRange);
        Melee(Body(e));
        DroppedScoredAndRemoved(e, 1, "DeathAnimationEvent");
    }

    // ---- J27 ----
    [Fact]
    public void FrogMonkKnocksThePlayerProneAndEnragesAfterFiftyDamage()
    {
        // proneTime 1 keeps the player's movement and combat off after the hit. After 1.1 seconds,
        // combat is enabled again.
        GameObject e = Start<FrogMonkAI, FrogMonkStats>(a => { a.attackDamage = 10; a.proneTime = 1; }, s =>
        {
            s.maxHealth = 110;
            s.itemPickUp = World.Drop("FrogItem");
        });
        var rage = new FrogState();
        World.Set(rage, "newDamageValue", 25);
        World.Set(rage, "newSpeed", 300f);
        Body(e).GetComponent<Animator>().runtimeAnimatorController = Stage("Enraged", rage);
        FightUntilHurt(Body(e), "DamageEvent");
        Assert.Equal(90, P.currentHealth);
        Assert.False(PlayerMovement.instance.enabled);
        Assert.False(PlayerCombat.instance.enabled);
        World.Seconds(1.1f);
        Assert.True(PlayerCombat.instance.enabled);
        // At 50 per swing against 110 health: 60 left keeps damage at 10, 10 left enters rage with
        // damage 25 and speed 300, and the third swing kills. The body is gone five seconds after
        // death.
        PlayerCombat.instance.attackDamage = 50;
        FrogMonkAI ai = Of<FrogMonkAI>(e);
        Melee(Body(e));
        Assert.Equal(10, ai.attackDamage);
        Melee(Body(e));
        Assert.Equal(25, ai.attackDamage);
        Assert.Equal(300f, ai.speed);
        Melee(Body(e));
        DroppedScoredAndRemoved(e, 1, delay: 5);
    }

    // ---- J28 ----
    [Fact]
    public void GolemDealsDamageOnItsClipFrameAvoidsAHiddenPlayerAndDrops()
    {
        GameObject e = Start<GolemAI, GolemStats>(a => a.attackDamage = 10, s => { s.maxHealth = 20; s.itemPickUp = World.Drop("Rock"); });
        GolemAI ai = Of<GolemAI>(e);
        // Damage lands through ApplyDamageEvent. When the player is hidden, the golem picks its
        // walk-away point even though bait exists, unlike the hedgehog and zombie.
        FightUntilHurt(Body(e), "ApplyDamageEvent");
        Assert.Equal(90, P.currentHealth);
        Hide(bait: true);
        Assert.Same(ai.walkAwayTrans, ai.target);
        Melee(Body(e));
        DroppedScoredAndRemoved(e, 1, "DeathAnimationEvent");
    }

    // ---- J29 ----
    [Fact]
    public void SnailHitsAndBleedsOnItsClipEventAndDropsSlime()
    {
        GameObject e = Start<SnailAI, SnailStats>(a => { a.attackDamage = 10; a.bleedAmount = 2; }, s =>
        {
            s.maxHealth = 20;
            World.Set(s, "slimeTeleportItem", World.Drop("Slime"));
        });
        // bleedAmount 2 gives 89 health and one tick of 1. Removal waits three seconds after the
        // kill.
        FightUntilHurt(Body(e), "DamageEvent");
        Assert.Equal(89, P.currentHealth);
        Assert.Equal(new[] { 1 }, BleedDamageManager.instance.tickTimer);
        Melee(Body(e));
        DroppedScoredAndRemoved(e, 1, delay: 3);
    }

    static GameObject Baby(Vector3 at)
    {
        // Built by hand in the same root-and-body shape that Body expects, with the body child
        // sharing the root's position on the enemy layer.
        GameObject root = World.Make("Baby", null, at);
        GameObject body = World.Make("BabyBody", root.transform, at);
        body.layer = World.EnemyLayer;
        Animator animator = body.Add<Animator>();
        body.Trigger(0.3f);
        body.Add<Seeker>();
        body.Add<Rigidbody2D>(r => { r.drag = 1.5f; r.gravityScale = 0; });
        body.Add<SnailBabyStats>(s => { s.enemy = body.transform; s.animator = animator; s.maxHealth = 10; });
        body.Add<SnailBabyAI>(a => { a.enemyAnimator = animator; a.attackDamage = 15; a.bleedAmount = 2; });
        return root;
    }

    [Fact]
    public void SnailBabyChasesAndBitesOnceAndDiesToMelee()
    {
        World.New();
        World.Level();
        GameObject baby = Baby(new Vector3(3, 0));
        // The bite costs 15 plus one bleed point, leaving 84. The baby is gone 0.2 seconds later.
        Until(() => P.currentHealth < 100);
        Assert.Equal(84, P.currentHealth);
        Assert.Equal(new[] { 1 }, BleedDamageManager.instance.tickTimer);
        World.Seconds(0.2f);
        Assert.True(baby == null);

        // A second baby placed at (1, 0) dies to a single J tap without hurting the player or
        // adding score.
        GameObject other = Baby(new Vector3(1, 0));
        World.Tap(KeyCode.J);
        Assert.True(other == null);
        Assert.Equal(84, P.currentHealth);
        Assert.Equal(0, GameManager.instance.scoreCount);
    }

    // ---- J30 ----
    static GameObject Zombie(int enragedAt = 20)
    {
        // The zombie's light starts off, and its circle collider is disabled with a capsule added.
        // enragedAt is the health at or below which a surviving hit enrages it.
        return Start<ZombieAI, ZombieStats>(a =>
        {
            a.attackDamage = 10;
            a.bleedTime = 3;
            a.gameObject.Add<Light2D>().enabled = false;
            a.GetComponent<CircleCollider2D>().enabled = false;
            a.gameObject.Add<CapsuleCollider2D>();
        }, s =>
        {
            s.maxHealth = 40;
            s.itemPickup = World.Drop("ZombieItem");
            World.Set(s, "enragedHealthValue", enragedAt);
        });
    }

    [Fact]
    public void ZombieBleedsThePlayerEnragesWhenLowAndDrops()
    {
        GameObject e = Zombie();
        // Rage is set to give speed 500 and bleed time 7. Before rage, bleedTime 3 shows as a
        // tickTimer of [2].
        var rage = new ZombieSM();
        World.Set(rage, "enragedSpeed", 500);
        World.Set(rage, "_bleedTime", 7);
        Body(e).GetComponent<Animator>().runtimeAnimatorController = Stage("Enraged", rage);
        ZombieAI ai = Of<ZombieAI>(e);
        FightUntilHurt(Body(e));
        Assert.Equal(89, P.currentHealth);
        Assert.Equal(new[] { 2 }, BleedDamageManager.instance.tickTimer);
        // The first swing takes health from 40 to 20, exactly the threshold, so the zombie
        // enrages, speeds up, takes bleed 7 and turns its light on.
        Melee(Body(e));
        Assert.Equal(500f, ai.speed);
        Assert.Equal(7, ai.bleedTime);
        Assert.True(ai.GetComponent<Light2D>().enabled);
        Melee(Body(e));
        DroppedScoredAndRemoved(e, 1, "AnimationEvent");
    }

    // ---- J31 ----
    [Fact]
    public void SquirrelThrowsAnAcornThatFliesToThePlayerAndDropsLeather()
    {
        GameObject e = Start<SquirrelAI, SquirrelStats>(a =>
        {
            a.atkRange = 4;
            a.startTime = 100;
            a.startTimeBtWShots = 5;
            a.projectile = World.Prefab("Acorn", g =>
            {
                g.Trigger(0.2f);
                g.Add<AcornAI_Squirrel>(c => c.speed = 10);
                g.Add<AcornThrowable>(t => t.damage = 7);
            });
        }, s => { s.maxHealth = 20; s.leatherPickUp = World.Drop("Leather"); });
        // The AttackAnimation event is sent every frame until an acorn copy exists. Its
        // transform.right then points toward negative x.
        Until(() => { Body(e).SendMessage("AttackAnimation"); return GameObject.Find("Acorn(Clone)") != null; });
        Assert.True(GameObject.Find("Acorn(Clone)").transform.right.x < -0.99f); // turned from the squirrel toward the player
        FightUntilHurt(Body(e), "AttackAnimation");
        // The 7-damage acorn leaves 93 health and is gone by the next step. The melee kill drops
        // one leather and scores one point.
        Assert.Equal(93, P.currentHealth);
        Engine.Step();
        Assert.Null(GameObject.Find("Acorn(Clone)"));
        Melee(Body(e));
        Assert.Equal(1, Spawned.Count());
        Assert.Equal(1, GameManager.instance.scoreCount);
    }

    // ---- J32 ----
    static GameObject Homing<TAI>(string name, Action<TAI> set) where TAI : EnemyAI, new()
    {
        return World.Prefab(name, g =>
        {
            // Each homing prefab has its own animator, trigger, Seeker and a gravity-free body
            // with drag 1.5. The walk-away point is the prefab itself, and set is applied last so
            // callers can override any of these.
            Animator animator = g.Add<Animator>();
            g.Trigger(0.3f);
            g.Add<Seeker>();
            g.Add<Rigidbody2D>(r => { r.drag = 1.5f; r.gravityScale = 0; });
            g.Add<TAI>(a =>
            {
                a.enemyGFX = g.transform;
                a.enemyAnimator = animator;
                a.walkAwayTrans = g.transform;
                set(a);
            });
        });
    }

    [Fact]
    public void WizardCastsAFireballThatHomesBurnsAndBleedsThePlayer()
    {
        GameObject e = Start<WizAI, WizStats>(a =>
        {
            a.atkRange = 4;
            a.startTimeBtWShots = 10;
            a.projectile = Homing<FireballAI>("Fireball", f => { f.attackDamage = 15; f.bleedTime = 2; f.lifeTime = 5; });
        }, s => { s.maxHealth = 20; s.itemPickUp = World.Drop("WizItem"); });
        // Fireball damage 15 plus one bleed point gives 84 with one tick of 1, and the fireball is
        // gone by then.
        Until(() => P.currentHealth < 100);
        Assert.Equal(84, P.currentHealth);
        Assert.Equal(new[] { 1 }, BleedDamageManager.instance.tickTimer);
        Assert.Null(GameObject.Find("Fireball(Clone)"));

        // a fireball turned to its walk-away point by a dialogue still bleeds the player it hits
        GameObject ball = UnityEngine.Object.Instantiate(Of<WizAI>(e).projectile, new Vector3(-20, 0), Quaternion.identity);
        // DialogueDisplayed is held true for 1.1 seconds and then cleared. The ball is then moved
        // onto the player's body, so the next step resolves the hit.
        PlayerMovement.instance.animator.SetBool("DialogueDisplayed", true);
        World.Seconds(1.1f);
        PlayerMovement.instance.animator.SetBool("DialogueDisplayed", false);
        ball.GetComponent<Rigidbody2D>().position = PlayerMovement.instance.rb.position;
        Engine.Step();
        Assert.True(ball == null);
        Assert.Equal(new[] { 1 }, BleedDamageManager.instance.tickTimer);
        Melee(Body(e));
        DroppedScoredAndRemoved(e, 1, delay: 3);
    }

    // ---- J33 ----
    [Fact]
    public void ShadowSendsAWraithThatFellsAndBleedsThenDiesIntoSkeletonsAndAKey()
    {
        GameObject e = Start<ShadowAI, ShadowStats>(a =>
        {
            a.atkRange = 4;
            a.startTimeBtWShots = 10;
            a.wraith = Homing<WraithAI>("Wraith", w => { w.time = 1; w.bleedDamageTime = 4; w.gameObject.Add<WraithStats>(); });
        }, s => { s.maxHealth = 20; s.skelAmount = 2; s.skeletonPrefab = World.Drop("Skeleton"); s.keyPrefab = World.Drop("Key"); });
        // The wraith's bleed time of 4 leaves a tick of 3 and turns off player combat. The wraith
        // is gone a step later.
        Until(() => BleedDamageManager.instance.tickTimer.Count > 0);
        Assert.Equal(new[] { 3 }, BleedDamageManager.instance.tickTimer);
        Assert.False(PlayerCombat.instance.enabled);
        Engine.Step();
        Assert.Null(GameObject.Find("Wraith(Clone)"));
        World.Seconds(1.1f);
        Hide();
        ShadowAI ai = Of<ShadowAI>(e);
        Assert.Same(ai.walkAwayTrans, ai.target);
        Melee(Body(e));
        // Three drops are expected: skelAmount 2 skeletons plus one key.
        DroppedScoredAndRemoved(e, 3, "DeathAnimationEvent");
    }

    // ---- rules ----
    [Fact]
    public void TargetIsTheFirstBuiltWallThenBaitOrWalkAwayWhenHiddenElseThePlayer()
    {
        // Walls are checked in array order. "Unbuilt" has only an inactive child and is passed
        // over, so the target is the Aim object under the built child of "Wall".
        GameObject e = Zombie();
        ZombieAI ai = Of<ZombieAI>(e);
        GameObject wall = World.Make("Wall", null, new Vector3(3, 3));
        GameObject built = World.Make("Built", wall.transform, new Vector3(3, 3));
        GameObject aim = World.Make("Aim", built.transform, new Vector3(3, 3));
        aim.layer = World.PlayerLayer;
        aim.Add<BoxCollider2D>();
        StickWallStats stats = aim.Add<StickWallStats>(w => w.maxHealth = 10);
        GameObject unbuilt = World.Make("Unbuilt");
        World.Make("Part", unbuilt.transform).SetActive(false);
        StickWallArray.instance.stickWalls = new[] { unbuilt, wall };
        World.Seconds(1.2f);
        Assert.Same(aim.transform, ai.target);
        // When the zombie breaks the wall, its built child is deactivated and the stats are at
        // zero health or below. The target then falls back to the player's randy transform.
        Until(() => !built.activeSelf);
        Assert.True(stats.currentHealth <= 0);
        World.Seconds(1.2f);
        Assert.Same(PlayerMovement.instance.randy, ai.target);
        Hide();
        Assert.Same(ai.walkAwayTrans, ai.target);
        Hide(bait: true);
        Assert.Same(Bait.instance.transform, ai.target);
    }

    /// <summary>
    /// Against 40 health with threshold 20: 15 damage leaves 25 and no rage; 20 leaves exactly 20
    /// and enrages; 40 leaves 0, which means dead and not enraged.
    /// </summary>
    [Theory]
    [InlineData(15, false, 25)]
    [InlineData(20, true, 20)]
    [InlineData(40, false, 0)]
    public void ZombieEnragesOnlyWhenAHitLeavesItAtOrBelowTheThresholdAndAlive(int damage, bool enraged, int health)
    {
        GameObject e = Zombie();
        Engine.Step();
        ZombieStats s = Of<ZombieStats>(e);
        s.TakeDamage(damage);
        Assert.Equal(enraged, s.animator.GetBool("Enraged"));
        Assert.Equal(health, s.currentHealth);
        Assert.Equal(health == 0, s.animator.GetBool("isDead"));
    }

    [Fact]
    public void EnemyStrikesAtMostOncePerCooldown()
    {
        // Placed at x 1 with startTime 1, the first strike takes 1 health. No second strike comes
        // within 0.9 seconds, and one more lands by 1.2 seconds.
        GameObject e = Start<ZombieAI, ZombieStats>(a => { a.attackDamage = 1; a.bleedTime = 0; a.startTime = 1f; }, x: 1);
        Until(() => P.currentHealth < 100);
        World.Seconds(0.9f);
        Assert.Equal(99, P.currentHealth);
        World.Seconds(0.3f);
        Assert.Equal(98, P.currentHealth);
    }
}
