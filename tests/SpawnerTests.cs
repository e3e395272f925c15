/*
 * Covers the objects that spawn enemies or hit the player, and the effects that clear themselves,
 * each built by hand with World.Make and its inspector values. Spawned counts clones of prefabs
 * made by World.Drop, so Spawned.Count reads the spawns since World.New. KillAll and timed steps
 * push waves forward, and the projectile theory runs one set of checks over four component kinds.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

public class SpawnerTests
{
    /// <summary>
    /// Slime prefab tagged Enemy so KillAll can find its clones by tag.
    /// </summary>
    static GameObject Slime() => World.Drop("Slime", g => g.tag = "Enemy");

    static void KillAll()
    {
        // Destroys one tagged enemy per frame until none is left; the Step is needed because
        // Destroy takes effect at the end of the frame, and without it Find would return the same
        // object again.
        for (GameObject e; (e = GameObject.FindGameObjectWithTag("Enemy")) != null; Engine.Step()) Object.Destroy(e);
    }

    [Fact]
    public void WaveSpawnerWaitsForEachWaveToDieAndGrowsTheWavesEachLoop()
    {
        World.New();
        Transform slime = Slime().transform;
        var points = new Transform[4];
        // Four spawn points 10 units apart at y 5; spawner.index records which one was used.
        for (int i = 0; i < 4; i++) points[i] = World.Make("Point", null, new Vector3(i * 10, 5)).transform;
        WaveSpawner spawner = World.Make("Spawner").Add<WaveSpawner>(w =>
        {
            w.timeBetweenWaves = 1;
            w.spawnPoints = points;
            w.waves = new[]
            {
                new WaveSpawner.Wave { name = "A", enemy = slime, enemyAmount = 2, spawnRate = 2 },
                new WaveSpawner.Wave { name = "B", enemy = slime, enemyAmount = 1, spawnRate = 1 },
            };
        });
        // Wave A begins after timeBetweenWaves of 1 s: nothing at 0.98 s, one slime by 1.08 s at
        // the chosen point, and with spawnRate 2 the second 0.5 s later.
        World.Seconds(0.98f);
        Assert.Equal(0, Spawned.Count());
        World.Seconds(0.1f);
        Assert.Equal(1, Spawned.Count());
        Assert.Equal(points[spawner.index].position, GameObject.Find("Slime(Clone)").transform.position);
        World.Seconds(0.5f);
        Assert.Equal(2, Spawned.Count());
        World.Seconds(4);
        Assert.Equal(2, Spawned.Count()); // wave B waits while wave A lives
        Assert.Equal(WaveSpawner.SpawnState.WAITING, spawner.state);

        // Once wave A is killed, wave B's single slime arrives within 2.1 s: 3 in all.
        KillAll();
        World.Seconds(2.1f);
        Assert.Equal(3, Spawned.Count());
        // After B dies the spawner loops back to A, now 3 strong, so 3 + 3 = 6 and the amounts
        // read {3, 2}.
        KillAll();
        World.Seconds(4.5f);
        Assert.Equal(6, Spawned.Count()); // the loop grew every wave by one
        Assert.Equal(new[] { 3, 2 }, System.Array.ConvertAll(spawner.waves, w => w.enemyAmount));
    }

    [Fact]
    public void SpawnItemSpawnsOnlyForThePlayerUntilItExpires()
    {
        World.New();
        World.Level();
        // Trigger of radius 0.5 at (3, 0) that spawns slimes at (6, 0); the rock collider inside
        // it shows that other colliders do not set it off.
        GameObject item = World.Make("SpawnItem", null, new Vector3(3, 0)).Trigger(0.5f);
        item.Add<EnemySpawnItem>(s => { s.enemy = Slime(); s.enemyPos = World.Make("EnemyPos", null, new Vector3(6, 0)).transform; });
        World.Make("Rock", null, new Vector3(3, 0.3f)).Add<BoxCollider2D>();
        World.Seconds(2);
        Assert.Equal(0, Spawned.Count());

        // Moving the player's randy transform onto the item starts the spawning.
        PlayerMovement.instance.randy.position = new Vector3(3, 0);
        World.Seconds(5);
        Assert.InRange(Spawned.Count(), 3, 4); // one a second from 0.5 s, gone 3 s after the first
        Assert.True(item == null);
    }

    [Fact]
    public void ShrubBurnsOnceForALitTorchInRange()
    {
        World.New();
        // Player 1.5 units from the shrub, inside its checkRadius of 2.
        World.Level(at: new Vector3(1.5f, 0));
        GameObject shrub = World.Make("Shrub", World.Make("Shrubs").transform, new Vector3(3, 0));
        Light2D light = shrub.Add<Light2D>();
        ShrubTrigger trigger = shrub.Add<ShrubTrigger>(s => { s.spawnLength = 2; s.enemyPrefab = Slime(); s.light = light; });
        World.Set(trigger, "checkRadius", 2f);
        Animator animator = shrub.Add<Animator>();
        World.Seconds(1);
        // Without a lit torch the light's outer radius is 2, equal to checkRadius, and nothing
        // spawns.
        Assert.Equal(2f, light.pointLightOuterRadius);
        Assert.Equal(0, Spawned.Count());

        PlayerMovement.instance.animator.SetBool("torchUsed", true); // the torch is lit
        World.Seconds(1);
        // With the torch lit in range the shrub spawns spawnLength 2 slimes and sets Burn.
        Assert.Equal(2, Spawned.Count());
        Assert.True(animator.GetBool("Burn"));
        // The death animation event removes the whole Shrubs parent, gone after one frame.
        shrub.SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.True(GameObject.Find("Shrubs") == null);
    }

    [Theory]
    [InlineData("Projectile")]
    [InlineData("EnemyThrowable")]
    [InlineData("MoneyBag")]
    [InlineData("BulletMovement")]
    public void ProjectileReachesThePlayerHurtsAndGoes(string kind)
    {
        World.New();
        World.Level();
        // Each kind starts 3 units right of the player with a 0.2 trigger; the test sets a
        // leftward speed of 5 where the kind takes one, and MoneyBag gets no settings here.
        GameObject shot = World.Make(kind, null, new Vector3(3, 0)).Trigger(0.2f);
        if (kind == "Projectile") shot.Add<Projectile>(p => { p.speed = 5; p.damage = 20; });
        if (kind == "EnemyThrowable")
        {
            shot.Add<EnemyThrowable>();
            shot.Add<Rigidbody2D>(r => { r.bodyType = RigidbodyType2D.Kinematic; r.velocity = new Vector2(-5, 0); }); // as its thrower sends it
        }
        if (kind == "MoneyBag") shot.Add<MoneyBag>();
        if (kind == "BulletMovement") shot.Add<BulletMovement>(b => b.speed = -5);
        World.Seconds(1);
        // Every kind must take exactly 20 health and be gone 2.1 s later without hitting a second
        // time.
        Assert.Equal(80, PlayerStats.instance.currentHealth);
        World.Seconds(2.1f);
        Assert.True(shot == null);
        Assert.Equal(80, PlayerStats.instance.currentHealth);
    }

    [Fact]
    public void EffectsPlayAndClearThemselves()
    {
        World.New();
        GameObject knife = World.Make("KnifeEffect");
        knife.Add<KnifeEffectTimer>();
        GameObject blast = World.Make("Explosion");
        blast.Add<Explosion>();
        GameObject dust = World.Make("Dust");
        ParticleSystem particles = dust.Add<ParticleSystem>();
        // Controller with Idle and a 1 s Burst state carrying PlayParticleSystemSM, entered on the
        // Burst trigger.
        var c = new RuntimeAnimatorController();
        AnimatorState idle = c.AddState("Idle");
        c.AddTransition(idle, c.AddState("Burst", 1f, new PlayParticleSystemSM())).When("Burst");
        Animator animator = dust.Add<Animator>(a => a.runtimeAnimatorController = c);

        // At 0.9 s the knife effect and explosion still exist and the particles have not started;
        // 0.2 s later the knife's timer and the explosion's death event have removed both, and
        // Burst has started the particles.
        World.Seconds(0.9f);
        Assert.True(knife != null && blast != null);
        Assert.False(particles.isPlaying);
        blast.SendMessage("DeathAnimationEvent");
        animator.SetTrigger("Burst");
        World.Seconds(0.2f);
        Assert.True(knife == null && blast == null);
        Assert.True(particles.isPlaying);
        // Stopped by hand, the particles are playing again 0.3 s later.
        particles.Stop();
        World.Seconds(0.3f);
        Assert.True(particles.isPlaying); // again every startWaitTime
    }
}
