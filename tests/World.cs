// Test helper: plays the host's part, building the objects a scene of the game holds with their
// inspector values, as the Unity editor would. The game's own classes do the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: NoScriptThrew]

/// <summary>Checked after every test: no script threw mid-run. The stand-in logs what a script
/// throws as Unity does, "Exception: ..." from messages and coroutines and "Error: ..." from
/// StateMachineBehaviours (and from a scene load that finds no scene).</summary>
public sealed class NoScriptThrewAttribute : Xunit.Sdk.BeforeAfterTestAttribute
{
    public override void After(MethodInfo test) =>
        Assert.DoesNotContain(Debug.logged, l => l.StartsWith("Exception") || l.StartsWith("Error"));
}

/// <summary>Host-side probe on prefabs: counts the clones the game makes of each, by id (World.New
/// clears it).</summary>
public class Spawned : MonoBehaviour
{
    public static readonly Dictionary<string, int> count = new Dictionary<string, int>();
    public string id;
    void Awake() => count[id] = Count(id) + 1;

    /// <summary>The clones made of that prefab; without an id, of every probed prefab.</summary>
    public static int Count(string id = null) => id == null ? count.Values.Sum() : count.TryGetValue(id, out int n) ? n : 0;
}

public static class World
{
    /// <summary>A fresh engine with a repeatable random sequence.</summary>
    public static void New()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Spawned.count.Clear();
    }

    /// <summary>Sets an inspector field, private [SerializeField] ones too.</summary>
    public static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    public static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>A prefab template: built like a scene object, then kept out of the frame loop.</summary>
    public static GameObject Prefab(string name, Action<GameObject> build = null)
    {
        GameObject go = Make(name);
        build?.Invoke(go);
        return Engine.Prefab(go);
    }

    /// <summary>A drop or spawn prefab whose clones Spawned counts.</summary>
    public static GameObject Drop(string id, Action<GameObject> build = null) => Prefab(id, g =>
    {
        g.Add<Spawned>(s => s.id = id);
        build?.Invoke(g);
    });

    public static GameObject Trigger(this GameObject go, float radius = 0.5f)
    {
        go.Add<CircleCollider2D>(c => { c.isTrigger = true; c.radius = radius; });
        return go;
    }

    /// <summary>Runs frames until the given seconds of game time have passed at time scale 1.</summary>
    public static void Seconds(float seconds) => Engine.Step(Mathf.CeilToInt(seconds / Time.frameTime - 1e-3f));

    public static void Tap(KeyCode key, int frames = 1)
    {
        Input.Tap(key);
        Engine.Step(frames);
    }

    public const int PlayerLayer = Program.PlayerLayer, EnemyLayer = Program.EnemyLayer;

    /// <summary>
    /// The first level's persistent core as its scene holds it: GameManager (first play done
    /// unless tutorial), DialogueManager with the child layout its code reads, EventSystem,
    /// AudioManager, HealthBar, death menu, StickWallArray and the Player root whose child 0 is the
    /// body with the player's components. Returns the body.
    /// </summary>
    public static GameObject Level(bool tutorial = false, Vector3 at = default)
    {
        Make("EventSystem").Add<EventSystem>();
        GameObject canvas = Make("Canvas");
        GameObject death = Make("DeathMenu", canvas.transform);
        death.SetActive(false);

        GameObject dm = Make("DialogueManager");
        GameObject panel = Make("Panel", Make("Canvas", dm.transform).transform);
        GameObject box = Make("Box", panel.transform);
        Make("Portrait", box.transform).Add<Image>();
        TextMeshProUGUI text = Make("Text", box.transform).Add<TextMeshProUGUI>();
        Make("Name", box.transform);
        GameObject cont = Make("Continue", box.transform);
        panel.SetActive(false);
        dm.Add<DialogueManager>(d => { d.dialogueText = text; d.typingSpeed = 0.005f; });

        GameObject journal = Make("JournalButton", canvas.transform);
        journal.SetActive(false);
        Make("GameManager").Add<GameManager>(g =>
        {
            g.audioClip = g.gameObject.Add<AudioSource>();
            g.playAmount = tutorial ? 0 : 1;
            g.craftingMenuQuibbJournalButton = journal;
            g.dialogueScript = new DialogueScript { sentences = new[] { "Move", "Throw", "Hit", "Block", "Roll", "Items", "Craft", "Music", "Pause" } };
            g.keySpawn = Make("KeySpawn", null, new Vector3(3, 0)).transform;
            g.fruitSpawn = Make("FruitSpawn", null, new Vector3(-3, 0)).transform;
            g.keyItemPickup = Prefab("Key");
            g.fruitPickup = Prefab("Fruit");
        });
        Make("AudioManager").Add<AudioManager>(a => a.sounds = new[] { new Sound { name = "PlayerDeath", clip = new AudioClip { name = "death", length = 1 }, volume = 1, pitch = 1 } });
        Make("StickWalls").Add<StickWallArray>();

        GameObject body = Program.Player(canvas.transform, Program.BuildHealthBar(canvas.transform), death, new GameObject[0]);
        body.transform.parent.position = at;
        return body;
    }

    /// <summary>
    /// An enemy as its prefab is laid out: an empty container (what death removes) holding the
    /// body with the AI, Seeker, Rigidbody2D, collider, animator and stats on the enemy layer; the
    /// body is its own enemyGFX. Returns the container.
    /// </summary>
    public static GameObject Enemy<TAI, TStats>(Vector3 at, Action<TAI> ai = null, Action<TStats> stats = null)
        where TAI : EnemyAI, new() where TStats : EnemyStats, new()
    {
        GameObject root = Make("Enemy", null, at);
        GameObject body = Make("Body", root.transform, at);
        body.layer = EnemyLayer;
        Animator animator = body.Add<Animator>();
        body.Add<CircleCollider2D>(c => c.radius = 0.5f);
        body.Add<Seeker>();
        body.Add<Rigidbody2D>(r => { r.drag = 1.5f; r.gravityScale = 0; });
        body.Add<TStats>(s => { s.enemy = body.transform; s.animator = animator; stats?.Invoke(s); });
        body.Add<TAI>(e =>
        {
            e.enemyGFX = body.transform;
            e.enemyAnimator = animator;
            e.playerLayer = 1 << PlayerLayer;
            e.startTime = 0.5f;
            e.walkAwayTrans = Make("WalkAway", null, at + new Vector3(10, 0)).transform;
            e.walkAudio = body.Add<AudioSource>();
            e.audioClip = new AudioClip[0];
            ai?.Invoke(e);
        });
        return root;
    }
}
