/*
 * Covers the world objects the player gathers, opens or unlocks, each built with World.Make and
 * World.Set where a scene would hold them. Interactions are driven by tapping J (harvest) or I
 * (interact) through World.Tap, sometimes running several frames, and results are read from
 * GameManager counters and flags, Spawned counts, or whether a marker prefab's component now
 * exists. Marker prefabs carry an unrelated component only so Has<T> can tell that a clone
 * appeared. Several checks use Unity's overloaded == to see that an object was destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

public class WorldItemTests
{
    /// <summary>
    /// True while any object of type T can be found.
    /// </summary>
    static bool Has<T>() where T : Object => Object.FindObjectOfType<T>() != null;

    /// <summary>
    /// Prefab carrying one component of type T, so its clones show up through Has&lt;T&gt;.
    /// </summary>
    static GameObject Marker<T>(string name) where T : Component, new() => World.Prefab(name, x => x.Add<T>());

    [Fact]
    public void GatheringCollectsPickupsHarvestsWithJAndSpawnsFlasksAndFruit()
    {
        World.New();
        GameObject body = World.Level();
        Vector3 p = body.transform.position;
        // One trigger at the player's position for each pickup type, so each is in reach from the
        // first frame.
        foreach (Type t in new[] { typeof(BaitPickup), typeof(PenguinEyeTrigger), typeof(PotassiumNitrateTrigger), typeof(SulfurTrigger), typeof(HermGemLogic) })
            World.Make(t.Name, null, p).Trigger().AddComponent(t);
        // The rock and the sulfur pool each spawn one more of their material at the body, which is
        // why potassium nitrate and sulfur count 2 against 1 for bait and eyes.
        World.Make("Rock", null, p).Add<SmoothRockPTLogic>(r => { r.spawnPoints = new[] { body.transform }; r.potassiumNitrate = World.Prefab("PN", x => x.Trigger().Add<PotassiumNitrateTrigger>()); });
        GameObject pool = World.Make("Pool", null, p);
        pool.Add<Light2D>();
        pool.Add<SulfurPoolLogic>(s => { World.Set(s, "atkRange", 2f); World.Set(s, "spawnPoints", new[] { body.transform }); World.Set(s, "spawnEffect", pool.Add<ParticleSystem>()); World.Set(s, "sulfur", World.Prefab("S", x => x.Trigger().Add<SulfurTrigger>())); });
        World.Make("Bamboo", null, p).Add<Bamboo>(b => { World.Set(b, "atkRange", 2f); World.Set(b, "bambooItem", Marker<ItemPickup>("BambooItem")); });
        World.Make("Potions", null, p).Trigger().Add<HealthPotionSpawner>(h => World.Set(h, "healthPotionSpawnEffect", Marker<PermanentAreaUnlock>("Potion")));
        GameObject fruitTree = World.Make("FruitTree", null, new Vector3(3, 0));
        World.Make("SpawnPoint", fruitTree.transform, new Vector3(3, 0));
        fruitTree.Add<FruitSpawner>(f => { World.Set(f, "light", fruitTree.Add<Light2D>()); World.Set(f, "startSpawnWaitTime", 0.5f); World.Set(f, "spawnItem", World.Prefab("Fruit", x => x.Trigger().Add<FruitPickup>())); });
        World.Make("FlaskSpot", null, new Vector3(0, 5)).Trigger().Add<OilFlaskSpawner>(o => World.Set(o, "oilFlask", Marker<PushBackEffect>("Flask")));
        GameObject ofc = World.Enemy<EnemyAI, OilFlaskCarrierStats>(new Vector3(0, 5), stats: s => { s.oilFlask = Marker<HealthButton>("Flask2"); s.hitEffect = s.gameObject.Add<ParticleSystem>(); });
        ofc.transform.GetChild(0).gameObject.Add<OFC_AI>(a => a.enabled = false);

        Engine.Step(2);
        World.Tap(KeyCode.J, 3);
        GameManager gm = GameManager.instance;
        Assert.Equal((1, 1, 2, 2, true), (gm.baitCount, gm.animalEyeCount, gm.potassiumNitrateCount, gm.sulferCount, gm.hasHermGem));
        Assert.True(Has<ItemPickup>());
        // By 0.6 s the potion and flask spawners have each made their marker.
        World.Seconds(0.6f);
        Assert.True(Has<PermanentAreaUnlock>() && Has<PushBackEffect>());
        // Killing the oil flask carrier drops its flask marker at once.
        ofc.GetComponentInChildren<EnemyStats>().TakeDamage(1000);
        Assert.True(Has<HealthButton>());
        // Walking right for 1.5 s, about 4 units at Walk speed, reaches the fruit the tree spawns
        // at (3, 0) after its 0.5 s wait.
        Input.Hold(KeyCode.D);
        World.Seconds(1.5f);
        Assert.True(gm.hasFruitThing);
    }

    [Fact]
    public void ChestsDoorAndTorchStandOpenWithIAndChestWavesFollow()
    {
        World.New();
        GameObject body = World.Level();
        World.Make("Chests").Add<ChestManager>(m => m.items.Add(World.Drop("Loot")));
        World.Make("Animals").Add<AnimalChestManager>(m => m.items.Add(World.Drop("Meat")));
        // Builds a chest as a root with the interactable on a child, spawning at the chest's own
        // position; the test later checks that the root is destroyed.
        GameObject Chest<T>(Vector3 at) where T : Chest_Interactable, new()
        {
            GameObject chestRoot = World.Make("ChestRoot", null, at), chest = World.Make("Chest", chestRoot.transform, at);
            chest.Add<Animator>();
            chest.Add<T>(c => { c.spawnLength = 1; c.spawnLocation = new[] { chest.transform }; });
            return chestRoot;
        }
        GameObject root = Chest<AnimalChestInteractable>(new Vector3(1, 0)), plainRoot = Chest<Chest_Interactable>(new Vector3(0, 1));
        GameObject door = World.Make("Door", null, new Vector3(-1, 0));
        door.Add<Animator>();
        DoorInteractable d = door.Add<DoorInteractable>(x => x.audio = door.Add<AudioSource>());
        World.Make("TorchStand").Add<TorchInteractable>(t => t.torchPickUp = World.Prefab("TorchPickUp", x => x.Trigger().Add<TorchPickUp>()));
        GameObject spawned = World.Prefab("SpawnedChest", x => x.tag = "SpawnedChest");
        World.Make("ChestSpawner").Add<ChestSpawner>(s =>
        {
            s.spawnPoints = new[] { s.transform, s.transform };
            s.timeBetweenWaves = 0.1f;
            // The private searchCountDown and timeBetweenWaves are both cut to 0.1 s.
            World.Set(s, "searchCountDown", 0.1f);
            s.waves = new[] { new ChestSpawner.Wave { name = "W1", enemy = spawned.transform, enemyAmount = 1, spawnRate = 10 }, new ChestSpawner.Wave { name = "W2", enemy = spawned.transform, enemyAmount = 1, spawnRate = 10 } };
        });
        Engine.Step();
        World.Tap(KeyCode.I, 3);
        Assert.Equal((2, 1), (Spawned.Count("Loot"), Spawned.Count("Meat"))); // the animal chest adds its own item
        Assert.Equal(0, d.audio.playCount); // no key
        Assert.True(PlayerMovement.instance.animator.GetBool("torchUsed"));

        // With a key the same press spends it and plays the door sound once.
        GameManager.instance.keyCount = 1;
        Engine.Step();
        World.Tap(KeyCode.I);
        Assert.Equal((0, 1), (GameManager.instance.keyCount, d.audio.playCount));
        // After the door's animation event and the removal of the first wave's SpawnedChest, 3 s
        // is enough for the door and both chest roots to be gone and for wave W2 to start.
        door.SendMessage("AnimationEvent");
        Object.Destroy(GameObject.FindGameObjectWithTag("SpawnedChest"));
        World.Seconds(3f);
        Assert.True(door == null && root == null && plainRoot == null);
        Assert.Contains("Spawning wave:W2", Debug.logged);
    }

    [Fact]
    public void HiddenPlayerIsLostToBaitWhichMiyazakiEats()
    {
        World.New();
        GameObject body = World.Level();
        GameObject hideout = World.Make("Hideout");
        hideout.Add<Animator>();
        hideout.Add<Light2D>();
        hideout.Add<YARStealthMechanic>(y => World.Set(y, "checkDistance", 2f));
        GameObject enemy = World.Enemy<EnemyAI, EnemyStats>(new Vector3(5, 0));
        EnemyAI ai = enemy.GetComponentInChildren<EnemyAI>();
        Engine.Step();
        World.Tap(KeyCode.I);
        Assert.True(PlayerMovement.instance.isHiding && !PlayerMovement.instance.randySprite.enabled);

        ai.gameObject.Add<AnimalBleedDamageManager>();
        // Bait placed on the enemy itself: within 1.5 s it drops from 15 to 5, the enemy's health
        // falls below 100, and the enemy targets the bait.
        GameObject bait = World.Make("Bait", null, ai.transform.position).Trigger();
        BaitStats bs = bait.Add<BaitStats>(s => { s.maxHealth = 15; s.enemy = bait.transform; });
        bait.Add<Bait>();
        World.Seconds(1.5f);
        Assert.Equal(5, bs.currentHealth);
        Assert.True(ai.GetComponent<EnemyStats>().currentHealth < 100);
        Assert.Equal(bait.transform, ai.target);

        // The Miyazaki controller moves Idle, Walk, Eat, Burrow on parameters of those names;
        // atkRange 20 and speed 5 bring it, 4 units from the bait, into Eat within 1.5 s.
        var c = new RuntimeAnimatorController();
        var idle = new MiyazakiIdle();
        var walkSM = new MiyazakiAI();
        World.Set(idle, "atkRange", 20f);
        World.Set(walkSM, "speed", 5f);
        AnimatorState rest = c.AddState("Idle", 1f, idle), walk = c.AddState("Walk", 1f, walkSM), eat = c.AddState("Eat", 1f, new MiyazakiEat()), burrow = c.AddState("Burrow", 1f);
        c.AddTransition(rest, walk).When("Walk");
        c.AddTransition(walk, eat).When("Eat");
        c.AddTransition(eat, burrow).When("Burrow");
        GameObject miya = World.Make("Miyazaki", null, new Vector3(5, 4));
        miya.Add<Rigidbody2D>(r => r.gravityScale = 0);
        miya.Add<MiyazakiAE>();
        Animator ma = miya.Add<Animator>(a => a.runtimeAnimatorController = c);
        World.Seconds(1.5f);
        Assert.True(ma.GetCurrentAnimatorStateInfo(0).IsName("Eat"));
        // EatBait destroys the bait and moves the animator on to Burrow; DestroyGameObject then
        // sets foundMiyazaki.
        miya.SendMessage("EatBait");
        Engine.Step(3);
        Assert.True(bait == null && ma.GetCurrentAnimatorStateInfo(0).IsName("Burrow"));
        miya.SendMessage("DestroyGameObject");
        Assert.True(GameManager.instance.foundMiyazaki);

        World.Tap(KeyCode.I);
        Assert.True(!PlayerMovement.instance.isHiding && PlayerMovement.instance.randySprite.enabled);
    }

    [Fact]
    public void FruitOpensAnAreaForGoodAndTheNextSceneDropsIt()
    {
        World.New();
        World.Level();
        // Builds a NewArea wall whose permArea is unlock type T, with a one-line dialogue, and
        // runs a frame so it starts.
        GameObject Wall<T>() where T : PermanentAreaUnlock, new()
        {
            GameObject area = World.Make("NewArea");
            area.Add<Animator>();
            area.Add<NewArea>(n => { n.permArea = area.Add<T>(); n.dialogue = new DialogueScript { name = "Wall", sentences = new[] { "A fruit?" } }; });
            Engine.Step();
            return area;
        }
        GameObject wall = Wall<PermanentArea1Unlock>();
        World.Tap(KeyCode.I, 2);
        Assert.True(GameManager.instance.DialogueDisplayed()); // no fruit yet
        GameManager.instance.hasFruitThing = true;
        World.Tap(KeyCode.I);
        wall.SendMessage("AnimationEvent");
        Engine.Step();
        Assert.True(wall == null && GameManager.instance.destroyedNewArea1 && !GameManager.instance.hasFruitThing);

        GameManager.instance.hasFruitThing = true;
        GameObject exit = World.Make("Exit");
        exit.SetActive(false);
        World.Make("Boss").Add<AlternateDialogue>(a => { a.exit = exit; a.alternateBossSprite = Marker<PushBackEffect>("KindBoss"); });
        Engine.Step();
        World.Tap(KeyCode.I);
        Assert.True(exit.activeSelf && Has<PushBackEffect>());

        // The tutorial unlock's AnimationEvent sets destroyedTutorialArea, so within one frame
        // UnlockAreaManager removes the first area and the tutorial area and keeps the second,
        // whose flag is still false.
        World.Make("TutorialWall").Add<PermanentTutorialUnlockBool>().SendMessage("AnimationEvent");
        GameObject a1 = World.Make("A1"), a2 = World.Make("A2"), tut = World.Make("Tut");
        World.Make("Unlocks").Add<UnlockAreaManager>(u => (u.newArea1, u.newArea2, u.tutorialArea) = (a1, a2, tut));
        Engine.Step();
        Assert.True(a1 == null && a2 != null && tut == null);

        GameManager gm = GameManager.instance;
        gm.destroyedTutorialArea = false;
        foreach (Func<GameObject> next in new Func<GameObject>[] { Wall<PermanentAreaUnlock2>, Wall<PermanentAreaUnlockTutorial> })
        {
            next();
            gm.hasFruitThing = true;
            World.Tap(KeyCode.I);
        }
        Assert.True(gm.destroyedNewArea2 && gm.destroyedTutorialArea);
    }
}
