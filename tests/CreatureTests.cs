// Jobs J34-J44: each creature built as its scene holds it, run on the stand-in.
using System;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using Xunit;

/// <summary>
/// Each creature test builds its scene with World and the helpers below, then steps time and checks
/// player health, spawn counts from Spawned and the score.
/// </summary>
public class CreatureTests
{
    /// <summary>
    /// The jellyfish, penguin and bear get 1 &lt;&lt; 10 = 1024 in their masks, so they find prey
    /// placed on this layer.
    /// </summary>
    public const int PreyLayer = 10;

    internal static GameObject Start(Vector3 player = default)
    {
        World.New();
        // Returns the player object that World.Level builds at the given point, (0, 0, 0) by
        // default.
        return World.Level(at: player);
    }

    /// <summary>Container -> body on the enemy layer with animator, collider, Seeker and Rigidbody2D.</summary>
    internal static GameObject Body(Vector3 at, bool box = false, string tag = null)
    {
        // The body is child 0 of a Creature container at the same point, which is the shape BodyOf
        // reads back.
        GameObject body = World.Make("Body", World.Make("Creature", null, at).transform, at);
        body.layer = World.EnemyLayer;
        if (tag != null) body.tag = tag;
        body.Add<Animator>();
        // The bed and the slug use a box; every other body gets a circle of radius 0.5.
        if (box) body.Add<BoxCollider2D>(); else body.Add<CircleCollider2D>(c => c.radius = 0.5f);
        body.Add<Seeker>();
        // Zero gravity keeps these top-down bodies where their steering leaves them, and drag 1.5
        // slows them once force stops.
        body.Add<Rigidbody2D>(r => { r.drag = 1.5f; r.gravityScale = 0; });
        // The damage-band and iceberg tests read the shown sprite from this renderer.
        body.Add<SpriteRenderer>();
        return body;
    }

    /// <summary>
    /// Wires the stats to the body and its animator and sets maxHealth, then runs set last, so set
    /// can override any of these.
    /// </summary>
    internal static T Stats<T>(GameObject body, int health, Action<T> set = null) where T : EnemyStats, new() =>
        body.Add<T>(s => { s.enemy = body.transform; s.animator = body.GetComponent<Animator>(); s.maxHealth = health; set?.Invoke(s); });

    /// <summary>
    /// World.Enemy results and Body containers both keep the body at child 0.
    /// </summary>
    internal static GameObject BodyOf(GameObject root) => root.transform.GetChild(0).gameObject;

    /// <summary>The player steps up beside the creature and swings (J).</summary>
    internal static void Strike(GameObject body)
    {
        // The player is placed one unit left of the body at its height and stepped once so the
        // move takes effect, then swings with J.
        PlayerMovement.instance.rb.position = (Vector2)body.transform.position - Vector2.right;
        Engine.Step();
        World.Tap(KeyCode.J);
    }

    static int Health => PlayerStats.instance.currentHealth;

    /// <summary>
    /// Takes at most the given number of steps and stops at the first true; the assert fails the
    /// test if the condition never held.
    /// </summary>
    static void Until(Func<bool> done, int frames = 1000)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    [Fact]
    public void J34_DroneChasesExplodesOnThePlayerAndWalksAwayWhenHidden()
    {
        GameObject player = Start();
        GameObject boom = World.Drop("Boom", b => b.Add<Explosion>());
        // The drone starts 4 units right of the player with atkRange 1 and 30 damage, so its
        // explosion should leave the player at 70.
        GameObject drone = World.Enemy<DroneAI, DroneStats>(new Vector3(4, 0), e => { e.atkRange = 1; e.attackDamage = 30; e.explosionPrefab = boom; });
        GameObject body = BodyOf(drone);
        Until(() => Vector2.Distance(body.transform.position, player.transform.position) <= 1);
        Engine.Step();
        // The attack event blows the drone up: one Boom spawns and the drone's container is
        // destroyed.
        body.SendMessage("AnimationEvent");
        Engine.Step();
        Assert.Equal(70, Health);
        Assert.Equal(1, Spawned.Count("Boom"));
        Assert.True(drone == null);
        // The explosion removes itself one step after its death event.
        UnityEngine.Object.FindObjectOfType<Explosion>().SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<Explosion>());

        // A second drone uses waitTime 0; with the player's renderer off, two steps must switch
        // its target to walkAwayTrans.
        GameObject other = World.Enemy<DroneAI, DroneStats>(new Vector3(6, 0), e => e.waitTime = 0);
        player.GetComponent<SpriteRenderer>().enabled = false;
        Engine.Step(2);
        Assert.Equal(BodyOf(other).GetComponent<DroneAI>().walkAwayTrans, BodyOf(other).GetComponent<DroneAI>().target);
    }

    [Fact]
    public void J35_AcornKnightThrowsAThornAndDiesToMelee()
    {
        Start();
        // The thorn is an enemy-layer trigger that flies at speed 5, hurts through EnemyThrowable
        // and dies to 1 damage.
        GameObject thorn = World.Drop("Thorn", t =>
        {
            t.layer = World.EnemyLayer;
            t.Trigger(0.25f);
            t.Add<ThornAI>(a => a.speed = 5);
            t.Add<EnemyThrowable>();
            t.Add<AcornProjectileStats>(s => { s.enemy = t.transform; s.maxHealth = 1; });
        });
        // The knight stands 1.2 away, inside atkRange 3, and throws at most once every five
        // seconds.
        GameObject knight = World.Enemy<AcornKnightAI, AcornStats>(new Vector3(1.2f, 0), e => { e.atkRange = 3; e.startTimeBtWShots = 5; e.projectile = thorn; }, s => s.maxHealth = 20);
        // Within half a second one thorn has spawned and the player is at 80.
        World.Seconds(0.5f);
        Assert.Equal(1, Spawned.Count("Thorn"));
        Assert.Equal(80, Health);
        // One swing must kill the 20-health knight, which scores and disables its AI, and must
        // also destroy the thorn.
        World.Tap(KeyCode.J);
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.True(GameObject.Find("Thorn(Clone)") == null); // the same swing struck the thorn down
        Assert.False(BodyOf(knight).GetComponent<AcornKnightAI>().enabled);
        // The dead knight's object is gone within 5.1 seconds.
        World.Seconds(5.1f);
        Assert.True(knight == null);
    }

    [Fact]
    public void J36_MushroomKnightSendsDronesSplitsOnHitsAndDropsBait()
    {
        GameObject player = Start();
        // With shots 10 seconds apart, two steps give exactly one Drone. The first hit on the
        // 40-health knight spawns one Copy. The second hit, 2.1 seconds later, spawns no more
        // copies but drops the bait and scores.
        GameObject knight = World.Enemy<MushroomKnightAI, MushroomKnightStats>(new Vector3(1, 0),
            e => { e.atkRange = 3; e.startTimeBtWShots = 10; e.projectile = World.Drop("Drone"); },
            s => { s.maxHealth = 40; s.enemyPrefab = World.Drop("Copy"); s.baitPickUp = World.Drop("Bait"); });
        GameObject body = BodyOf(knight);
        Engine.Step(2);
        Assert.Equal(1, Spawned.Count("Drone"));
        World.Tap(KeyCode.J);
        Assert.Equal(1, Spawned.Count("Copy"));
        World.Seconds(2.1f);
        World.Tap(KeyCode.J);
        Assert.Equal(1, Spawned.Count("Copy"));
        Assert.Equal(1, Spawned.Count("Bait"));
        Assert.Equal(1, GameManager.instance.scoreCount);
        // The death event destroys the container after one step.
        body.SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.True(knight == null);

        // A glowing mushroom one unit from the player, inside hideRadius 2, starts hiding at once;
        // two seconds later a swing makes it spawn a Knight.
        GameObject glow = World.Make("Glow", null, new Vector3(1, 0));
        glow.layer = World.EnemyLayer;
        glow.Add<Animator>();
        glow.Add<CircleCollider2D>();
        glow.Add<GlowingMushroomAI>(g => g.hideRadius = 2);
        Stats<GlowingMushroomStats>(glow, 20, s => s.mushroomKnightPrefab = World.Drop("Knight"));
        Engine.Step();
        Assert.True(glow.GetComponent<Animator>().GetBool("isHiding"));
        World.Seconds(2);
        World.Tap(KeyCode.J);
        Assert.Equal(1, Spawned.Count("Knight"));
    }

    [Fact]
    public void J36_MushroomKnightWalksAwayFromAHiddenPlayer()
    {
        GameObject player = Start();
        GameObject knight = World.Enemy<MushroomKnightAI, MushroomKnightStats>(new Vector3(5, 0), e => e.projectile = World.Drop("Drone"));
        // Hiding the player's renderer for 1.2 seconds sends the knight at x 5 toward
        // walkAwayTrans and keeps it from firing.
        player.GetComponent<SpriteRenderer>().enabled = false;
        World.Seconds(1.2f);
        MushroomKnightAI ai = BodyOf(knight).GetComponent<MushroomKnightAI>();
        Assert.Equal(ai.walkAwayTrans, ai.target);
        Assert.Equal(0, Spawned.Count("Drone"));
    }

    [Fact]
    public void J37_IcebergBreaksIntoAGolemThatThrowsHeads()
    {
        Start();
        GameObject golem = World.Enemy<IceGolemAI, IceGolemStats>(Vector3.zero, e =>
        {
            e.atkRange = 4; e.startTimeBtWShots = 5;
            e.projectile = World.Drop("Head", h =>
            {
                h.layer = World.EnemyLayer;
                h.Trigger(0.25f);
                h.Add<EnemyProjectile>(p => p.speed = 5);
                h.Add<EnemyThrowable>();
                h.Add<IceGolemHeadStats>(s => { s.enemy = h.transform; s.maxHealth = 1; });
            });
        }, s => s.maxHealth = 20);
        // The golem is made a prefab so that the iceberg can spawn it.
        Engine.Prefab(golem);
        GameObject berg = Body(new Vector3(1, 0));
        // The berg sits at x 1 with 40 health, blast radius 2 and 10 blast damage, and only
        // icebergImage4 of its sprites is set.
        Stats<IceBergStats>(berg, 40, s => { s.explosion = World.Drop("Blast"); s.iceGolemPrefab = golem; s.explosionRadius = 2; s.explosionDamage = 10; s.icebergImage4 = new Sprite(); });
        Engine.Step();
        // The player's combat startTime is set to 0.5, and the second swing comes 2.1 seconds
        // after the first.
        PlayerCombat.instance.startTime = 0.5f;
        World.Tap(KeyCode.J);
        // The first swing moves the berg to the band that shows icebergImage4.
        Assert.Same(berg.GetComponent<IceBergStats>().icebergImage4, berg.GetComponent<SpriteRenderer>().sprite);
        World.Seconds(2.1f);
        // The second swing breaks the berg: one Blast spawns, the player at distance 1 inside
        // radius 2 drops to 90, and the sprite is cleared.
        World.Tap(KeyCode.J);
        Assert.Equal(1, Spawned.Count("Blast"));
        Assert.Equal(90, Health);
        Assert.Null(berg.GetComponent<SpriteRenderer>().sprite);
        // Half a second later the golem has thrown one head, taking the player from 90 to 70.
        World.Seconds(0.5f);
        Assert.Equal(1, Spawned.Count("Head"));
        Assert.Equal(70, Health);
        GameObject body = UnityEngine.Object.FindObjectOfType<IceGolemStats>().gameObject;
        // Striking the 20-health golem scores and knocks the head down, and the golem's event then
        // removes it.
        Strike(body);
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.True(GameObject.Find("Head(Clone)") == null); // the swing struck the head down too
        body.SendMessage("AnimationEvent");
        Engine.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<IceGolemStats>());
    }

    [Fact]
    public void J38_SlugSpawnsAtMostFiveBuffSnailsAndDropsItsChest()
    {
        Start();
        // A box body whose controller has a single state, the slug's idle.
        GameObject body = Body(new Vector3(1, 0), box: true);
        var idle = new RuntimeAnimatorController();
        idle.AddState("ChestCarryingSlugIdle");
        body.GetComponent<Animator>().runtimeAnimatorController = idle;
        // The slug has 20 health and a chest prefab; its AI spawns snails every 0.1 seconds while
        // the player is within lookRadius 3.
        Stats<ChestCarryingSlugStats>(body, 20, s => s.chestPrefab = World.Drop("Chest"));
        ChestCarryingSlugAI ai = body.Add<ChestCarryingSlugAI>(e =>
        {
            e.enemyGFX = body.transform; e.enemyAnimator = body.GetComponent<Animator>(); e.playerLayer = 1 << World.PlayerLayer;
            e.walkAwayTrans = World.Make("Away", null, new Vector3(10, 0)).transform;
            e.treeTarget = World.Make("Tree", null, new Vector3(5, 5)).transform;
            e.originalPosition = World.Make("Home", null, new Vector3(1, 0)).transform;
            e.attackRangeLight = body.Add<UnityEngine.Experimental.Rendering.Universal.Light2D>();
            e.lookRadius = 3; e.startTimeBtWSpawn = 0.1f; e.buffSnailPrefab = World.Drop("Snail");
        });
        // At a 0.1-second cadence one second leaves room for ten spawns, yet the count must stop
        // at five, and the target must be the player's randy.
        World.Seconds(1);
        Assert.Equal(5, Spawned.Count("Snail"));
        Assert.Equal(PlayerMovement.instance.randy, ai.target);
        PlayerMovement.instance.rb.position = new Vector2(-10, 0); // walks off, still in sight
        Engine.Step(2);
        // Two steps after the player leaves, the slug targets its original position.
        Assert.Equal(ai.originalPosition, ai.target);
        // Killing the slug drops one chest and scores, and its death event destroys the body.
        Strike(body);
        Assert.Equal(1, Spawned.Count("Chest"));
        Assert.Equal(1, GameManager.instance.scoreCount);
        body.SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.True(body == null);
    }

    [Fact]
    public void SlugEatsOnceForEachArrivalAtItsTree()
    {
        // The player waits at x -10, far from the slug at x 1 and its tree at x 3.
        Start(new Vector3(-10, 0));
        GameObject body = Body(new Vector3(1, 0));
        ParticleSystem eating = body.Add<ParticleSystem>();
        var idle = new RuntimeAnimatorController();
        idle.AddState("ChestCarryingSlugIdle");
        body.GetComponent<Animator>().runtimeAnimatorController = idle;
        Stats<ChestCarryingSlugStats>(body, 20);
        body.Add<ChestCarryingSlugAI>(e =>
        {
            e.enemyGFX = body.transform; e.enemyAnimator = body.GetComponent<Animator>();
            e.treeTarget = World.Make("Tree", null, new Vector3(3, 0)).transform;
            e.originalPosition = World.Make("Home", null, new Vector3(1, 0)).transform;
            e.attackRangeLight = body.Add<UnityEngine.Experimental.Rendering.Universal.Light2D>();
            // eatingEffect is assigned by name through World.Set.
            World.Set(e, "eatingEffect", eating);
        });
        Until(() => eating.isPlaying);
        eating.Stop(); // its particles have run
        // The stub's ParticleSystem keeps isPlaying until Stop, so the test stops it by hand; five
        // more steps at the tree must not start it again.
        Engine.Step(5);
        Assert.False(eating.isPlaying);
    }

    internal static GameObject Llama(Vector3 at, GameObject spit)
    {
        GameObject body = Body(at);
        Stats<LlamaStats>(body, 20);
        // The llama has 20 health, atkRange 3 and one shot of the given spit every five seconds.
        body.Add<LlamaAI>(l => { l.enemyGFX = body.transform; l.enemyAnimator = body.GetComponent<Animator>(); l.atkRange = 3; l.startTimeBtWShots = 5; l.projectile = spit; });
        return body;
    }

    [Fact]
    public void J39_LlamaSpitsAtThePlayerAndDiesToMelee()
    {
        Start();
        GameObject spit = World.Drop("Spit", s => { s.Trigger(0.25f); s.Add<SpitProjectile>(p => p.speed = 5); s.Add<SpitThrowable>(); });
        GameObject body = Llama(new Vector3(2.5f, 0), spit);
        // The llama, 2.5 away, spits once within a second and takes the player to 80; one strike
        // kills it and disables its AI, and 5.1 seconds remove it.
        World.Seconds(1);
        Assert.Equal(1, Spawned.Count("Spit"));
        Assert.Equal(80, Health);
        Strike(body);
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.False(body.GetComponent<LlamaAI>().enabled);
        World.Seconds(5.1f);
        Assert.True(body == null);
    }

    /// <summary>J31, J32, J35, J36, J37: inside retreatDistance the shooter paths straight away
    /// from the player, wherever the two stand.</summary>
    [Theory]
    [InlineData("Squirrel")]
    [InlineData("Wizard")]
    [InlineData("Knight")]
    [InlineData("Mushroom")]
    [InlineData("Golem")]
    public void ShootersRetreatStraightAwayFromAClosePlayer(string kind)
    {
        // The player is at x 10 and the shooter at 11.8, 1.8 apart, which is inside
        // retreatDistance 2.
        Start(new Vector3(10, 0));
        Vector3 at = new Vector3(11.8f, 0); // out of attack range
        GameObject shooter = kind switch
        {
            "Squirrel" => World.Enemy<SquirrelAI, SquirrelStats>(at, e => e.retreatDistance = 2),
            "Wizard" => World.Enemy<WizAI, WizStats>(at, e => e.retreatDistance = 2),
            "Knight" => World.Enemy<AcornKnightAI, AcornStats>(at, e => e.retreatDistance = 2),
            "Mushroom" => World.Enemy<MushroomKnightAI, MushroomKnightStats>(at, e => e.retreatDistance = 2),
            _ => World.Enemy<IceGolemAI, IceGolemStats>(at, e => e.retreatDistance = 2),
        };
        Engine.Step();
        // After one step the last waypoint must lie beyond x 12, on the shooter's side away from
        // the player.
        Assert.True(BodyOf(shooter).GetComponent<EnemyAI>().path.vectorPath[^1].x > 12);
    }

    /// <summary>J31, J35, J37, J39: a second shooter of the kind wakes last and never fires; the
    /// first one's shot still flies to the player it aimed at.</summary>
    [Theory]
    [InlineData("Squirrel", typeof(AcornAI_Squirrel))]
    [InlineData("Knight", typeof(ThornAI))]
    [InlineData("Golem", typeof(EnemyProjectile))]
    [InlineData("Llama", typeof(SpitProjectile))]
    public void EachShotFliesToTheAimOfItsOwnShooter(string kind, Type flight)
    {
        Start(new Vector3(0, 2));
        GameObject shot = World.Drop("Shot", s =>
        {
            s.Trigger(0.25f);
            // AddComponent with the given Type adds the flight under test; its speed is set to 5
            // by name, and the throwable deals 9.
            World.Set(s.AddComponent(flight), "speed", 5f);
            s.Add<EnemyThrowable>(t => t.damage = 9);
        });
        // Llama already returns its body, while the other kinds come from World.Enemy containers.
        GameObject Shooter(Vector3 at) => kind switch
        {
            "Squirrel" => BodyOf(World.Enemy<SquirrelAI, SquirrelStats>(at, e => { e.atkRange = 3; e.startTime = 100; e.startTimeBtWShots = 5; e.projectile = shot; })),
            "Knight" => BodyOf(World.Enemy<AcornKnightAI, AcornStats>(at, e => { e.atkRange = 3; e.startTimeBtWShots = 5; e.projectile = shot; })),
            "Golem" => BodyOf(World.Enemy<IceGolemAI, IceGolemStats>(at, e => { e.atkRange = 3; e.startTimeBtWShots = 5; e.projectile = shot; })),
            _ => Llama(at, shot),
        };
        // The first shooter is 2.5 from the player at (0, 2), inside atkRange 3; the second sits
        // far off at (40, -40).
        GameObject first = Shooter(new Vector3(2.5f, 2));
        Shooter(new Vector3(40, -40));
        // The player must reach 91, one shot of 9, within 100 frames; the squirrel's shot needs
        // AttackAnimation, so that message is sent on every frame.
        Until(() => { if (kind == "Squirrel") first.SendMessage("AttackAnimation"); return Health == 91; }, 100);
    }

    [Fact]
    public void J40_BirdNestAlarmsDropsBirdsAndLeavesBaitAndAnEye()
    {
        Start();
        GameObject nest = World.Make("Nest", null, new Vector3(4, 0));
        nest.layer = World.EnemyLayer;
        nest.Add<Animator>();
        nest.Add<CircleCollider2D>(c => c.radius = 0.5f);
        AudioSource alarm = nest.Add<AudioSource>();
        nest.Add<BirdAI>(b =>
        {
            // lookRadius 5 sees the player 4 units away at once, while spawnDistance 2 holds the
            // birds back until the player comes within 2.
            b.lookRadius = 5; b.spawnDistance = 2; b.startAttackTime = 0.5f; b.alarmAudio = alarm;
            b.attackRadiusLight = nest.Add<UnityEngine.Experimental.Rendering.Universal.Light2D>();
            b.spawnPoints = new[] { World.Make("Branch", null, new Vector3(4, 1)).transform };
            b.enemies = new[] { World.Drop("Bird") };
        });
        Stats<BirdStats>(nest, 20, s => { s.baitPickUpItem = World.Drop("Bait"); s.animalEye = World.Drop("Eye"); });
        Engine.Step();
        // After one step the alarm is on, but no bird has spawned yet.
        Assert.True(nest.GetComponent<Animator>().GetBool("Alarm"));
        Assert.Equal(0, Spawned.Count("Bird"));
        // Moving the player to x 3, one unit from the nest, lets the birds come: after 1.2 seconds
        // two have spawned.
        PlayerMovement.instance.rb.position = new Vector2(3, 0);
        World.Seconds(1.2f);
        Assert.Equal(2, Spawned.Count("Bird"));
        // In the stub, playCount grows on both Play and PlayOneShot, so this counts either kind of
        // play.
        Assert.Equal(2, alarm.playCount);
        // Killing the nest drops the bait and an eye, and the nest is gone 2.1 seconds later.
        Strike(nest);
        Assert.Equal(1, Spawned.Count("Bait"));
        Assert.Equal(1, Spawned.Count("Eye"));
        World.Seconds(2.1f);
        Assert.True(nest == null);
    }

    /// <summary>A wave spawner of the game with one wave of one prefab; spawn point 0 is never used.</summary>
    internal static T Spawner<T>(GameObject prefab, Vector3 at, float between = 0) where T : MonoBehaviour, new()
    {
        return World.Make(typeof(T).Name).Add<T>(sp =>
        {
            // T must have a public array field named waves. Its element type needs public fields
            // name, enemy, enemyAmount and spawnRate, of types string, Transform, int and float.
            // If one is missing, GetField returns null and the call made on it throws.
            FieldInfo waves = typeof(T).GetField("waves");
            Array list = Array.CreateInstance(waves.FieldType.GetElementType(), 1);
            object wave = Activator.CreateInstance(waves.FieldType.GetElementType());
            // The single wave holds one enemy, spawned at spawnRate 1.
            foreach (var (f, v) in new (string, object)[] { ("name", "w"), ("enemy", prefab.transform), ("enemyAmount", 1), ("spawnRate", 1f) })
                wave.GetType().GetField(f).SetValue(wave, v);
            list.SetValue(wave, 0);
            waves.SetValue(sp, list);
            // spawnPoints and timeBetweenWaves are set by name through World.Set, with one point
            // at the given position.
            World.Set(sp, "spawnPoints", new[] { World.Make("Point", null, at).transform });
            World.Set(sp, "timeBetweenWaves", between);
        });
    }

    /// <summary>
    /// Builds prey prefabs with a tag, PreyLayer, a radius 0.5 circle, an animator and stats; build
    /// runs after the stats exist, so it can read them, as the penguin's eye does.
    /// </summary>
    internal static GameObject Prey<T>(string id, string tag, int health, Action<GameObject> build = null) where T : EnemyStats, new() => World.Drop(id, g =>
    {
        g.tag = tag;
        g.layer = PreyLayer;
        g.Add<CircleCollider2D>(c => c.radius = 0.5f);
        g.Add<Animator>();
        Stats<T>(g, health);
        build?.Invoke(g);
    });

    internal static void Hunter(GameObject g)
    {
        // Gives a prey prefab the same Seeker and top-down Rigidbody2D that Body gives creatures.
        g.Add<Seeker>();
        g.Add<Rigidbody2D>(r => { r.drag = 1.5f; r.gravityScale = 0; });
    }

    [Fact]
    public void J41_JellyfishHuntFireflyWavesAndDieToMelee()
    {
        Start();
        // Fireflies of 40 health spawn at (3, 3), and a jellyfish hunter at (6, 3) looks for prey
        // on PreyLayer.
        Spawner<FireFlySpawner>(Prey<FireFlyStats>("FireFly", "FireFly", 40), new Vector3(3, 3));
        Spawner<JellyFishSpawner>(Prey<JellyStats>("Jelly", "JellyFish", 20, g =>
        {
            Hunter(g);
            g.layer = World.EnemyLayer;
            g.Add<JellyFishAI>(j => { j.enemyGFX = g.transform; j.enemyAnimator = g.GetComponent<Animator>(); j.fireFlyLayer = 1 << PreyLayer; j.atkRange = 1; j.startTime = 0.5f; });
        }), new Vector3(6, 3));
        Engine.Step();
        // The first firefly must be eaten, and the firefly wave must then spawn again.
        GameObject firefly = FireFlySpawner.instance.targets[0];
        Until(() => firefly == null);
        Until(() => Spawned.Count("FireFly") == 2);
        Assert.Contains("Wave Completed", Debug.logged);
        GameObject jelly = JellyFishAI.instance.gameObject;
        // A strike on the 20-health jellyfish marks it dead and disables its AI, and 5.1 seconds
        // remove it.
        Strike(jelly);
        Assert.True(jelly.GetComponent<Animator>().GetBool("isDead"));
        Assert.False(jelly.GetComponent<JellyFishAI>().enabled);
        World.Seconds(5.1f);
        Assert.True(jelly == null);
    }

    [Fact]
    public void J42_PenguinEatsTheFlowerThePolarBearEatsThePenguin()
    {
        Start();
        // The penguins' scene holds jellyfish, which PenguinAI looks for when its flower is far.
        World.Make("Jelly", null, new Vector3(-30, 0)).Add<JellyFishAI>(j => { j.enemyGFX = j.transform; j.enabled = false; });
        // The flower sits at (3, 5) and the penguins at (6, 5), each penguin carrying an eye drop;
        // the bear spawner at (10, 5) waits two seconds between waves.
        Spawner<FlowerSpawner>(Prey<PlantStats>("Flower", "Plant", 40), new Vector3(3, 5));
        Spawner<PenguinSpawner>(Prey<PenguinStats>("Penguin", "Penguin", 40, g =>
        {
            Hunter(g);
            g.Add<PenguinAI>(p => { p.enemyGFX = g.transform; p.enemyAnimator = g.GetComponent<Animator>(); p.attackLayer = 1 << PreyLayer; p.atkRange = 1; p.startTime = 0.5f; });
            g.GetComponent<PenguinStats>().animalEye = World.Drop("Eye");
        }), new Vector3(6, 5));
        Spawner<EnvironmentSpawner>(Prey<PolarBearStats>("Bear", "PolarBear", 20, g =>
        {
            Hunter(g);
            g.layer = World.EnemyLayer;
            // The bear's mask covers both prey and the player, and it notices targets within
            // lookRadius 2.
            g.Add<PolarBearAI>(p => { p.enemyGFX = g.transform; p.enemyAnimator = g.GetComponent<Animator>(); p.attackLayer = 1 << PreyLayer | 1 << World.PlayerLayer; p.atkRange = 1; p.startTime = 0.5f; p.lookRadius = 2; });
        }), new Vector3(10, 5), 2);
        Engine.Step();
        GameObject flower = FlowerSpawner.instance.targets[0];
        // The flower counts as eaten once its collider is disabled; two eyes mean that two
        // penguins have died.
        Until(() => !flower.GetComponent<Collider2D>().enabled);
        Until(() => Spawned.Count("Eye") == 2);
        GameObject bear = PolarBearAI.instance.gameObject;
        // Striking the 20-health bear disables its AI; 5.1 seconds later both the bear and the
        // eaten flower are destroyed.
        Strike(bear);
        Assert.False(bear.GetComponent<PolarBearAI>().enabled);
        World.Seconds(5.1f);
        Assert.True(bear == null && flower == null);
    }

    [Fact]
    public void J43_OfcWalksToTheRockEatsDropsAFlaskAndGoesHome()
    {
        Start();
        // A rock at x 14 with a trigger of size 1 holds the flask spawner; the creature starts 4
        // units away at x 10, which is also its home.
        GameObject rock = World.Make("Rock", null, new Vector3(14, 0)).Trigger(1);
        rock.Add<OilFlaskSpawner>(s => World.Set(s, "oilFlask", World.Drop("Flask")));
        GameObject body = Body(new Vector3(10, 0));
        ParticleSystem eating = body.Add<ParticleSystem>();
        body.Add<OFC_AI>(o =>
        {
            o.enemyGFX = body.transform; o.enemyAnimator = body.GetComponent<Animator>(); o.offset = 0;
            o.attackRangeLight = body.Add<UnityEngine.Experimental.Rendering.Universal.Light2D>();
            o.rockTarget = rock.transform; o.originalPosition = World.Make("Home", null, new Vector3(10, 0)).transform;
            o.startWaitTime = 1; o.lookRadius = 2;
            World.Set(o, "eatingEffect", eating);
        });
        Until(() => eating.isPlaying, 150); // steering from where it stands, it eats on its first approach
        // It begins eating only once it is past x 12, near the rock.
        Assert.True(body.transform.position.x > 12);
        eating.Stop(); // its particles have run; staying at the rock plays them no more
        Engine.Step(5);
        Assert.False(eating.isPlaying);
        // 0.4 seconds later exactly one flask has dropped; after four more seconds the creature
        // has left the rock and is back below x 12.
        World.Seconds(0.4f);
        Assert.Equal(1, Spawned.Count("Flask"));
        World.Seconds(4);
        Assert.True(body.transform.position.x < 12);
    }

    [Theory]
    [InlineData("Bed", 200, 1, "image0")]
    [InlineData("Bed", 200, 25, "image1")]
    [InlineData("Bed", 200, 100, "image4")]
    [InlineData("Bed", 200, 126, "image5")]
    [InlineData("Bed", 200, 200, null)]
    [InlineData("IceBerg", 100, 1, "icebergImage1")]
    [InlineData("IceBerg", 100, 50, "icebergImage3")]
    [InlineData("BirdNest", 100, 49, "image0")]
    [InlineData("BirdNest", 100, 50, "image1")]
    [InlineData("BirdNest", 100, 100, null)]
    public void J44_DestructiblesShowTheirDamageBand(string kind, int health, int damage, string sprite)
    {
        Start();
        GameObject body = Body(new Vector3(5, 0), box: kind == "Bed");
        EnemyStats stats = kind == "Bed" ? Stats<BedStats>(body, health) : kind == "IceBerg"
            ? Stats<IceBergStats>(body, health, s => { s.explosion = World.Drop("Blast"); s.iceGolemPrefab = World.Drop("Golem"); })
            : Stats<BirdNestStats>(body, health);
        // Each Sprite field of the stats gets a Sprite named after the field, so the renderer's
        // sprite name shows which band was chosen; sprite?.name gives null once the sprite was
        // cleared.
        foreach (FieldInfo f in stats.GetType().GetFields())
            if (f.FieldType == typeof(Sprite)) f.SetValue(stats, new Sprite { name = f.Name });
        Engine.Step();
        // The band follows damage taken out of maxHealth. A bed of 200 shows image0 after 1,
        // image1 after 25, image4 after 100, image5 after 126 and none at 200. A nest of 100 moves
        // from image0 to image1 between 49 and 50.
        stats.TakeDamage(damage);
        Assert.Equal(sprite, body.GetComponent<SpriteRenderer>().sprite?.name);
    }

    [Fact]
    public void DroneShotDownExplodesAndItsDeathClipStillHitsThePlayer()
    {
        Start();
        // With atkRange 0 the drone does not come to attack; it has 20 health, a blast radius of 2
        // and 30 blast damage.
        GameObject drone = World.Enemy<DroneAI, DroneStats>(new Vector3(1, 0), e => e.atkRange = 0,
            s => { s.maxHealth = 20; s.explosionPrefab = World.Drop("Boom"); s.deathAudio = s.gameObject.Add<AudioSource>(); s.explosionRadius = 2; s.explosionDamage = 30; });
        World.Tap(KeyCode.J);
        Assert.Equal(1, Spawned.Count("Boom"));
        // The death-stats event deals the 30 blast damage to the player one unit away, and the
        // drone is gone within five seconds.
        BodyOf(drone).SendMessage("AnimationEventDStats");
        Assert.Equal(70, Health);
        World.Seconds(5);
        Assert.True(drone == null);
    }

    [Theory]
    [InlineData(typeof(FireFlySpawner), "FireFly", 1)]
    [InlineData(typeof(JellyFishSpawner), "JellyFish", 10)]
    [InlineData(typeof(PenguinSpawner), "Penguin", 1)]
    [InlineData(typeof(FlowerSpawner), "Plant", 10)]
    [InlineData(typeof(EnvironmentSpawner), "PolarBear", 10)]
    public void SpawnersRepeatTheirWaveAtTheirOnlyPointOnceItsKindIsGone(Type spawner, string tag, float firstSearch)
    {
        Start();
        // Spawner is internal and static, so GetMethod needs NonPublic | Static before
        // MakeGenericMethod can bind the spawner type.
        typeof(CreatureTests).GetMethod("Spawner", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(spawner)
            .Invoke(null, new object[] { World.Drop("Kin", g => g.tag = tag), new Vector3(2, 2), 0f });
        World.Seconds(1);
        // After one second the tagged copy stands at the only point, (2, 2).
        Assert.Equal(new Vector3(2, 2), GameObject.FindWithTag(tag).transform.position);
        UnityEngine.Object.Destroy(GameObject.FindWithTag(tag));
        // No respawn may come until firstSearch - 0.5 seconds after the copy is destroyed (9.5 for
        // the jellyfish); one more second must bring the second Kin and log loop.
        World.Seconds(firstSearch - 0.5f);
        Assert.Equal(1, Spawned.Count("Kin"));
        World.Seconds(1);
        Assert.Equal(2, Spawned.Count("Kin"));
        Assert.Contains("loop", Debug.logged);
    }
}
