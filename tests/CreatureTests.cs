// Jobs J34-J44: each creature built as its scene holds it, run on the stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using Xunit;

/// <summary>Host-side probe on prefabs: counts the clones the game makes of each.</summary>
public class Spawned : MonoBehaviour
{
    public static Dictionary<string, int> count = new Dictionary<string, int>();
    public string id;
    void Awake() => count[id] = Count(id) + 1;
    public static int Count(string id) => count.TryGetValue(id, out int n) ? n : 0;
}

public class CreatureTests
{
    public const int PreyLayer = 10;

    internal static GameObject Drop(string id, Action<GameObject> build = null) => World.Prefab(id, g =>
    {
        g.Add<Spawned>(s => s.id = id);
        build?.Invoke(g);
    });

    internal static GameObject Start(Vector3 player = default)
    {
        World.New();
        Spawned.count.Clear();
        return World.Level(at: player);
    }

    /// <summary>Container -> body on the enemy layer with animator, collider, Seeker and Rigidbody2D.</summary>
    internal static GameObject Body(Vector3 at, bool box = false, string tag = null)
    {
        GameObject body = World.Make("Body", World.Make("Creature", null, at).transform, at);
        body.layer = World.EnemyLayer;
        if (tag != null) body.tag = tag;
        body.Add<Animator>();
        if (box) body.Add<BoxCollider2D>(); else body.Add<CircleCollider2D>(c => c.radius = 0.5f);
        body.Add<Seeker>();
        body.Add<Rigidbody2D>(r => r.drag = 1.5f);
        body.Add<SpriteRenderer>();
        return body;
    }

    internal static T Stats<T>(GameObject body, int health, Action<T> set = null) where T : EnemyStats, new() =>
        body.Add<T>(s => { s.enemy = body.transform; s.animator = body.GetComponent<Animator>(); s.maxHealth = health; set?.Invoke(s); });

    internal static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);

    internal static GameObject BodyOf(GameObject root) => root.transform.GetChild(0).gameObject;

    /// <summary>The player steps up beside the creature and swings (J).</summary>
    internal static void Strike(GameObject body)
    {
        PlayerMovement.instance.rb.position = (Vector2)body.transform.position - Vector2.right;
        Engine.Step();
        World.Tap(KeyCode.J);
    }

    static int Health => PlayerStats.instance.currentHealth;

    static void Until(Func<bool> done, int frames = 1000)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
    }

    [Fact]
    public void J34_DroneChasesExplodesOnThePlayerAndWalksAwayWhenHidden()
    {
        GameObject player = Start();
        GameObject boom = Drop("Boom", b => b.Add<Explosion>());
        GameObject drone = World.Enemy<DroneAI, DroneStats>(new Vector3(4, 0), e => { e.atkRange = 1; e.attackDamage = 30; e.explosionPrefab = boom; });
        GameObject body = BodyOf(drone);
        Until(() => Vector2.Distance(body.transform.position, player.transform.position) <= 1);
        Engine.Step();
        body.SendMessage("AnimationEvent");
        Engine.Step();
        Assert.Equal(70, Health);
        Assert.Equal(1, Spawned.Count("Boom"));
        Assert.True(drone == null);
        UnityEngine.Object.FindObjectOfType<Explosion>().SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<Explosion>());

        GameObject other = World.Enemy<DroneAI, DroneStats>(new Vector3(6, 0), e => e.waitTime = 0);
        player.GetComponent<SpriteRenderer>().enabled = false;
        Engine.Step(2);
        Assert.Equal(BodyOf(other).GetComponent<DroneAI>().walkAwayTrans, BodyOf(other).GetComponent<DroneAI>().target);
    }

    [Fact]
    public void J35_AcornKnightThrowsAThornAndDiesToMelee()
    {
        Start();
        GameObject thorn = Drop("Thorn", t =>
        {
            t.Trigger(0.25f);
            t.Add<ThornAI>(a => a.speed = 5);
            t.Add<EnemyThrowable>();
        });
        GameObject knight = World.Enemy<AcornKnightAI, AcornStats>(new Vector3(1.2f, 0), e => { e.atkRange = 3; e.startTimeBtWShots = 5; e.projectile = thorn; }, s => s.maxHealth = 20);
        World.Seconds(0.5f);
        Assert.Equal(1, Spawned.Count("Thorn"));
        Assert.Equal(80, Health);
        World.Tap(KeyCode.J);
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.False(BodyOf(knight).GetComponent<AcornKnightAI>().enabled);
        World.Seconds(5.1f);
        Assert.True(knight == null);
    }

    [Fact]
    public void J36_MushroomKnightSendsDronesSplitsOnHitsAndDropsBait()
    {
        GameObject player = Start();
        GameObject knight = World.Enemy<MushroomKnightAI, MushroomKnightStats>(new Vector3(1, 0),
            e => { e.atkRange = 3; e.startTimeBtWShots = 10; e.projectile = Drop("Drone"); },
            s => { s.maxHealth = 40; s.enemyPrefab = Drop("Copy"); s.baitPickUp = Drop("Bait"); });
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
        body.SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.True(knight == null);

        GameObject glow = World.Make("Glow", null, new Vector3(1, 0));
        glow.layer = World.EnemyLayer;
        glow.Add<Animator>();
        glow.Add<CircleCollider2D>();
        glow.Add<GlowingMushroomAI>(g => g.hideRadius = 2);
        Stats<GlowingMushroomStats>(glow, 20, s => s.mushroomKnightPrefab = Drop("Knight"));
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
        GameObject knight = World.Enemy<MushroomKnightAI, MushroomKnightStats>(new Vector3(5, 0), e => e.projectile = Drop("Drone"));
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
            e.projectile = Drop("Head", h => { h.Trigger(0.25f); h.Add<EnemyProjectile>(p => p.speed = 5); h.Add<EnemyThrowable>(); });
        }, s => s.maxHealth = 20);
        Engine.Prefab(golem);
        GameObject berg = Body(new Vector3(1, 0));
        Stats<IceBergStats>(berg, 40, s => { s.explosion = Drop("Blast"); s.iceGolemPrefab = golem; s.explosionRadius = 2; s.explosionDamage = 10; s.icebergImage4 = new Sprite(); });
        Engine.Step();
        World.Tap(KeyCode.J);
        Assert.Same(berg.GetComponent<IceBergStats>().icebergImage4, berg.GetComponent<SpriteRenderer>().sprite);
        World.Seconds(2.1f);
        World.Tap(KeyCode.J);
        Assert.Equal(1, Spawned.Count("Blast"));
        Assert.Equal(90, Health);
        Assert.Null(berg.GetComponent<SpriteRenderer>().sprite);
        World.Seconds(0.5f);
        Assert.Equal(1, Spawned.Count("Head"));
        Assert.Equal(70, Health);
        GameObject body = UnityEngine.Object.FindObjectOfType<IceGolemStats>().gameObject;
        World.Seconds(2);
        Strike(body);
        Assert.Equal(1, GameManager.instance.scoreCount);
        body.SendMessage("AnimationEvent");
        Engine.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<IceGolemStats>());
    }

    [Fact]
    public void J38_SlugSpawnsAtMostFiveBuffSnailsAndDropsItsChest()
    {
        Start();
        GameObject body = Body(new Vector3(1, 0), box: true);
        var idle = new RuntimeAnimatorController();
        idle.AddState("ChestCarryingSlugIdle");
        body.GetComponent<Animator>().runtimeAnimatorController = idle;
        Stats<ChestCarryingSlugStats>(body, 20, s => s.chestPrefab = Drop("Chest"));
        ChestCarryingSlugAI ai = body.Add<ChestCarryingSlugAI>(e =>
        {
            e.enemyGFX = body.transform; e.enemyAnimator = body.GetComponent<Animator>(); e.playerLayer = 1 << World.PlayerLayer;
            e.walkAwayTrans = World.Make("Away", null, new Vector3(10, 0)).transform;
            e.treeTarget = World.Make("Tree", null, new Vector3(5, 5)).transform;
            e.originalPosition = World.Make("Home", null, new Vector3(1, 0)).transform;
            e.attackRangeLight = body.Add<UnityEngine.Experimental.Rendering.Universal.Light2D>();
            e.lookRadius = 3; e.startTimeBtWSpawn = 0.1f; e.buffSnailPrefab = Drop("Snail");
        });
        World.Seconds(1);
        Assert.Equal(5, Spawned.Count("Snail"));
        Assert.Equal(PlayerMovement.instance.randy, ai.target);
        Strike(body);
        Assert.Equal(1, Spawned.Count("Chest"));
        Assert.Equal(1, GameManager.instance.scoreCount);
        body.SendMessage("DeathAnimationEvent");
        Engine.Step();
        Assert.True(body == null);
    }

    internal static GameObject Llama(Vector3 at, GameObject spit)
    {
        GameObject body = Body(at);
        Stats<LlamaStats>(body, 20);
        body.Add<LlamaAI>(l => { l.enemyGFX = body.transform; l.enemyAnimator = body.GetComponent<Animator>(); l.atkRange = 3; l.startTimeBtWShots = 5; l.projectile = spit; });
        return body;
    }

    [Fact]
    public void J39_LlamaSpitsAtThePlayerAndDiesToMelee()
    {
        Start();
        GameObject spit = Drop("Spit", s => { s.Trigger(0.25f); s.Add<SpitProjectile>(p => p.speed = 5); s.Add<SpitThrowable>(); });
        GameObject body = Llama(new Vector3(2.5f, 0), spit);
        World.Seconds(1);
        Assert.Equal(1, Spawned.Count("Spit"));
        Assert.Equal(80, Health);
        Strike(body);
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.False(body.GetComponent<LlamaAI>().enabled);
        World.Seconds(5.1f);
        Assert.True(body == null);
    }
}
