// The start: does Unity's part on the stand-in. Registers the build list (0 title, 1 main menu,
// 2 the first level) with the objects those scenes hold, made from the game's own classes with
// their inspector values, loads scene 0, then reads standard input one line a step: key names to
// hold (or tap) and a frame count, e.g. "D 30" or "J". After each line it prints what the game
// logged and one status line. It ends at the end of input or when the game calls Application.Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The status line is printed once before any input, so the first output shows the scene
    /// reached at launch; quitCalled is tested before each read, so a quit during a step ends the
    /// loop without waiting for another line.
    /// </summary>
    public static void Main()
    {
        Begin();
        Console.WriteLine(Status());
        string line;
        while (!Application.quitCalled && (line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
    }

    /// <summary>Registers the build list and loads scene 0, as the player build does at launch.</summary>
    public static void Begin()
    {
        Engine.Reset();
        // Title is registered first because LoadScene(0) below loads it.
        SceneManager.Register("Title", Title);
        SceneManager.Register("MainMenu", Menu);
        SceneManager.Register("Level1", Level);
        SceneManager.LoadScene(0);
        // One frame runs muted so the title's objects start before the first status line. Its log
        // lines are then skipped by moving logged to the current count, and last is cleared so the
        // first step's keys never count as repeats.
        Quiet(() => Engine.Step());
        logged = Debug.logged.Count;
        last.Clear();
    }

    /// <summary>
    /// Aliases are tried before Enum.TryParse, and both ignore case, so "esc", "ESC" and "Escape"
    /// all give KeyCode.Escape.
    /// </summary>
    static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "Enter", KeyCode.Return }, { "Esc", KeyCode.Escape }, { "Left", KeyCode.LeftArrow },
        { "Right", KeyCode.RightArrow }, { "Up", KeyCode.UpArrow }, { "Down", KeyCode.DownArrow },
    };
    /// <summary>
    /// Keys in this list stay held when the next line names them again, so walking does not pause
    /// between steps.
    /// </summary>
    static readonly KeyCode[] walking = { KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow };
    /// <summary>
    /// Index of the first Debug.logged entry not yet printed.
    /// </summary>
    static int logged;
    /// <summary>
    /// The keys of the previous step, compared with the next line's keys to find repeats.
    /// </summary>
    static List<KeyCode> last = new List<KeyCode>();

    /// <summary>One step: holds the named keys for the given frames (1 if none), then releases
    /// them. Returns the lines the game logged (repeats folded) and the status line.</summary>
    public static string Run(string line)
    {
        var keys = new List<KeyCode>();
        int frames = 1;
        // A number anywhere on the line sets the frame count; the last one wins, and a negative
        // one becomes 0. "D 30" holds D for 30 frames, and "J 10 5" holds J for 5 frames.
        foreach (string word in line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            // An unknown word returns at once, before any key is held or any frame runs, and last
            // stays as it was.
            if (int.TryParse(word, out int n)) frames = Math.Max(n, 0);
            else if (names.TryGetValue(word, out KeyCode k) || Enum.TryParse(word, true, out k)) keys.Add(k);
            else return "unknown key '" + word + "' (keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode)).Skip(1)) + ")";
        }
        // Walking keys named again are held on; any other key named again is pressed again, so it
        // comes up for a frame first.
        List<KeyCode> again = keys.Intersect(last).ToList();
        // If a repeated key is not a walking key, one frame runs with only the repeated walking
        // keys held. For example, after "D J", the line "D J" runs a frame with D held and J up,
        // so J is pressed anew and D keeps walking.
        if (again.Any(k => !walking.Contains(k)))
        {
            again.Where(walking.Contains).ToList().ForEach(Input.Hold);
            Quiet(() => Engine.Step());
        }
        // Keys are held for all the frames and released only afterwards, so they are up at the
        // start of the next line unless that line holds them again.
        keys.ForEach(Input.Hold);
        Quiet(() => Engine.Step(frames));
        keys.ForEach(Input.Release);
        last = keys;

        var output = new List<string>();
        // Adjacent identical lines are folded: three "Hit" in a row print as "Hit (x3)", and a
        // repeat with other lines between stays separate. Setting i to j skips the rest of the
        // run.
        for (int i = logged; i < Debug.logged.Count; i++)
        {
            int j = i;
            while (j + 1 < Debug.logged.Count && Debug.logged[j + 1] == Debug.logged[i]) j++;
            output.Add(j > i ? Debug.logged[i] + " (x" + (j - i + 1) + ")" : Debug.logged[i]);
            i = j;
        }
        // Only lines logged after this point are printed by the next step.
        logged = Debug.logged.Count;
        output.Add(Status());
        return string.Join(Environment.NewLine, output);
    }

    /// <summary>The stand-in's Debug.Log also writes to the console: the example prints
    /// Debug.logged itself, so the console is muted while frames run.</summary>
    static void Quiet(Action run)
    {
        // The previous writer is restored in finally, so the console comes back even if a frame
        // throws.
        TextWriter console = Console.Out;
        Console.SetOut(TextWriter.Null);
        try { run(); } finally { Console.SetOut(console); }
    }

    public static string Status()
    {
        // Each part is added only when its object exists. The title and menu scenes show just
        // "[index name]", plus any pause, dialogue or quit flags.
        Scene scene = SceneManager.GetActiveScene();
        string s = "[" + scene.buildIndex + " " + scene.name + "]";
        if (PlayerStats.instance != null)
        {
            Vector3 p = PlayerStats.instance.transform.position;
            s += $" player ({p.x:0.00}, {p.y:0.00}) health {PlayerStats.instance.currentHealth} food {PlayerStats.instance.currentFood}";
        }
        if (GameManager.instance != null) s += " score " + GameManager.instance.scoreCount;
        // FindObjectOfType returns one enemy, and the level builds only one.
        EnemyStats enemy = UnityEngine.Object.FindObjectOfType<EnemyStats>();
        if (enemy != null) s += $" | enemy ({enemy.transform.position.x:0.00}, {enemy.transform.position.y:0.00}) health {enemy.currentHealth}";
        if (Time.timeScale == 0) s += " | paused";
        // GetChild(0).GetChild(0) is the Panel that Level nests under the manager's Canvas and
        // deactivates. Dialogue text is shown only while that panel is active.
        if (DialogueManager.instance != null && DialogueManager.instance.transform.GetChild(0).GetChild(0).gameObject.activeSelf)
            s += " | says: \"" + DialogueManager.instance.dialogueText.text + "\"";
        if (Application.quitCalled) s += " | quit";
        return s;
    }

    /// <summary>The health bar: a slider whose filler colour follows a red-to-green gradient.</summary>
    public static HealthBar BuildHealthBar(Transform canvas)
    {
        // The health bar is a child of the canvas. Its slider and fill image are set through Add's
        // callback once each component exists.
        GameObject hb = Make("HealthBar", canvas);
        return hb.Add<HealthBar>(h =>
        {
            h.slider = hb.Add<Slider>();
            h.healthBarFiller = Make("Fill", hb.transform).Add<Image>();
            h.gradient = new Gradient();
            // Full health maps to green and empty to red; no alpha keys are given.
            h.gradient.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.green, 1) }, new GradientAlphaKey[0]);
        });
    }

    /// <summary>The player as its prefab holds it: the root keeps it across scenes, child 0 is the
    /// body with the player's components, an animator with the walking, hurt, dialogue and dead
    /// states, and the thrown knife. Returns the body.</summary>
    public static GameObject Player(Transform canvas, HealthBar healthBar, GameObject death, GameObject[] slots)
    {
        GameObject root = Make("Player");
        root.Add<Player>();
        // The body is a child of the root that holds Player; the player's components go on the
        // body.
        GameObject body = Make("Randy", root.transform);
        body.tag = "Player";
        // Layer 8 matches the playerLayer mask (1 << 8 = 256) that the enemy's AI gets.
        body.layer = PlayerLayer;
        var moves = new RuntimeAnimatorController { name = "Randy" };
        AnimatorState walk = moves.AddState("Walking", 1f, new WalkingSM());
        AnimatorState hurt = moves.AddState("Hurt", 0.3f, new HurtSM());
        AnimatorState talk = moves.AddState("Dialogue", 1f, new DialogueDisplayed());
        AnimatorState dead = moves.AddState("Dead", 1f);
        // A null source makes Dead reachable from any state once isDead is true.
        moves.AddTransition(null, dead).WhenBool("isDead", true);
        moves.AddTransition(walk, talk).WhenBool("DialogueDisplayed", true);
        moves.AddTransition(talk, walk).WhenBool("DialogueDisplayed", false);
        // The Hurt trigger is set by PlayerStats.TakeDamage on each hit that is not blocked.
        moves.AddTransition(walk, hurt).When("Hurt");
        moves.AddTransition(hurt, walk).AfterExit(1f);
        // The animator is kept here so BleedDamageManager gets the same one.
        Animator animator = body.Add<Animator>(a => a.runtimeAnimatorController = moves);
        body.Add<Rigidbody2D>(r => { r.drag = 5; r.gravityScale = 0; });
        body.Add<CapsuleCollider2D>();
        body.Add<SpriteRenderer>();
        // isFull gets one flag per slot, three in the first level.
        body.Add<Inventory>(i => { i.slots = slots; i.isFull = new bool[slots.Length]; });
        body.Add<BleedDamageManager>(b => b.playerAnimator = animator);
        body.Add<PlayerMovement>(m =>
        {
            // AtkPoint sits 0.5 units right of the body. PlayerCombat uses it as the centre of the
            // melee circle and as the knife's spawn point.
            m.atkPoint = Make("AtkPoint", body.transform, 0.5f).transform;
            m.rollSliderUI = Bar("RollBar", canvas);
        });
        body.Add<PlayerStats>(s =>
        {
            s.healthbar = healthBar;
            s.healthBarUI = healthBar.gameObject;
            s.deathMenuUI = death;
            // The particle system shares the player's body rather than sitting on a child.
            s.playerExtraLife = body.Add<ParticleSystem>();
            s.foodBar = Bar("FoodBar", canvas);
        });
        body.Add<PlayerCombat>(c =>
        {
            c.meleeSliderUI = Bar("MeleeBar", canvas);
            c.throwSliderUI = Bar("ThrowBar", canvas);
            // 1 << 9 = 512 selects only layer 9, which the enemy body is put on, so a swing's
            // OverlapCircleAll finds it.
            c.enemyLayers = 1 << EnemyLayer;
            c.thrownWeapon = Prefab("Knife", k =>
            {
                // A kinematic body keeps the velocity Throw gives it. The trigger collider lets
                // Throwable's OnTriggerEnter2D see the enemy.
                k.Add<Rigidbody2D>(r => r.bodyType = RigidbodyType2D.Kinematic);
                k.Add<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 0.25f; });
                k.Add<Throwable>();
            });
        });
        body.Add<ProneManager>();
        return body;
    }

    // ---- the host's helpers ----

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        // SetParent keeps local values, then position is set in world space, so x and y are world
        // coordinates. The enemy body at (8, 0) under a container at (8, 0) sits at local 0.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// The callback runs after AddComponent returns, and the component is returned for chaining.
    /// </summary>
    static T Add<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// The object is fully built before Engine.Prefab receives it, and what Engine.Prefab returns
    /// is used as the prefab.
    /// </summary>
    static GameObject Prefab(string name, Action<GameObject> build = null)
    {
        GameObject go = Make(name);
        build?.Invoke(go);
        return Engine.Prefab(go);
    }

    /// <summary>An inspector value of a [SerializeField] private field.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Label and Bar each make a named child holding one component.
    /// </summary>
    static TextMeshProUGUI Label(string name, Transform parent) => Make(name, parent).Add<TextMeshProUGUI>();
    static Slider Bar(string name, Transform parent) => Make(name, parent).Add<Slider>();

    /// <summary>An animation event at the end of a state's clip: the animator leaves the state when
    /// the clip has played, and the event reaches the animator's object as Unity's clip events do.</summary>
    class ClipEvent : StateMachineBehaviour
    {
        /// <summary>
        /// The name of the message sent to the animator's object when the state exits, for example
        /// "OnFadeComplete".
        /// </summary>
        public string function;
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) =>
            animator.gameObject.SendMessage(function);
    }

    /// <summary>A UI button the keyboard presses (the EventSystem's submit), calling its OnClick.</summary>
    class KeyButton : MonoBehaviour
    {
        /// <summary>
        /// The key fires on the frame of its press only, because GetKeyDown is used; both fields
        /// are set in Menu.
        /// </summary>
        public KeyCode key;
        public Action onClick;
        void Update() { if (Input.GetKeyDown(key)) onClick(); }
    }

    // ---- scene 0: the title ----

    static void Title()
    {
        // The FadeOut trigger moves to the fading state. Its exit sends OnFadeComplete to the
        // changer, and the animator then returns to FadeIn.
        GameObject changer = Make("LevelChanger");
        var fade = new RuntimeAnimatorController { name = "LevelChanger" };
        AnimatorState shown = fade.AddState("FadeIn", 1f);
        AnimatorState fadeOut = fade.AddState("FadeOut", 1f, new ClipEvent { function = "OnFadeComplete" });
        fade.AddTransition(shown, fadeOut).When("FadeOut");
        fade.AddTransition(fadeOut, shown).AfterExit(1f);
        changer.Add<LevelChanger>(l => l.animator = changer.Add<Animator>(a => a.runtimeAnimatorController = fade));

        GameObject title = Make("ProductionTitle");
        var clip = new RuntimeAnimatorController { name = "ProductionTitle" };
        // The two-unit title clip sends GenerateMainMenuEvent to the object holding
        // ProductionTitle when it ends, then rests in Done.
        AnimatorState plays = clip.AddState("Title", 2f, new ClipEvent { function = "GenerateMainMenuEvent" });
        clip.AddTransition(plays, clip.AddState("Done", 1f)).AfterExit(1f);
        title.Add<Animator>(a => a.runtimeAnimatorController = clip);
        title.Add<ProductionTitle>();
    }

    // ---- scene 1: the main menu ----

    static void Menu()
    {
        // Return calls PlayGame and Escape calls QuitGame; QuitGame shows up as " | quit" in the
        // status line.
        Make("MenuUI").Add<MenuUI>();
        GameObject buttons = Make("MainMenu");
        MainMenu menu = buttons.Add<MainMenu>();
        Make("PlayButton", buttons.transform).Add<KeyButton>(b => { b.key = KeyCode.Return; b.onClick = menu.PlayGame; });
        Make("QuitButton", buttons.transform).Add<KeyButton>(b => { b.key = KeyCode.Escape; b.onClick = menu.QuitGame; });
    }

    // ---- scene 2: the first level ----

    public const int PlayerLayer = 8, EnemyLayer = 9;

    static void Level()
    {
        // The event system carries EventSystemStandard alongside it.
        Make("EventSystem").Add<EventSystem>().gameObject.Add<EventSystemStandard>();
        GameObject canvas = Make("Canvas");

        // DialogueManager -> Canvas -> Panel -> Box -> (0 portrait, 1 text, 2 continue button)
        GameObject dm = Make("DialogueManager");
        // This Canvas is a child of the manager, separate from the level's canvas, to match the
        // chain Status reads.
        GameObject panel = Make("Panel", Make("Canvas", dm.transform).transform);
        GameObject box = Make("Box", panel.transform);
        Make("Portrait", box.transform).Add<Image>();
        TextMeshProUGUI text = Label("Text", box.transform);
        Make("Continue", box.transform).Add<Button>();
        // The panel starts inactive, so no dialogue shows until the game turns it on.
        panel.SetActive(false);

        GameObject[] slots = { Make("Slot0", canvas.transform), Make("Slot1", canvas.transform), Make("Slot2", canvas.transform) };
        // Each slot gets a Button and ItemSlotLogic; slot 0 also goes to DialogueManager and
        // PauseMenu.
        foreach (GameObject slot in slots) slot.Add<Button>().gameObject.Add<ItemSlotLogic>();
        dm.Add<DialogueManager>(d => { d.dialogueText = text; d.color = Color.white; d.itemSlot = slots[0]; });

        GameObject journal = Make("JournalButton", canvas.transform);
        journal.SetActive(false);
        // The key's inventory button is made first because the key pickup below needs it.
        GameObject keyButton = Prefab("KeyButton", b => { b.Add<Image>(); b.Add<Key>(); });
        Make("GameManager").Add<GameManager>(g =>
        {
            g.audioClip = g.gameObject.Add<AudioSource>();
            // ambientNoise is not public, so it is set by reflection: two clips of 60 seconds
            // each.
            Set(g, "ambientNoise", new[] { new AudioClip { name = "Guitar", length = 60 }, new AudioClip { name = "Ambient", length = 60 } });
            g.ambientVolume = 0.5f;
            g.guitarVolume = 0.7f;
            g.craftingMenuQuibbJournalButton = journal;
            g.dialogueScript = new DialogueScript
            {
                name = "Tutorial",
                sentences = new[]
                {
                    "Walk with WASD or the arrow keys.", "Throw your knife with K while walking.", "Strike with J.",
                    "Block with L.", "Roll with Space.", "Open your inventory with I.", "Tab switches between items.",
                    "N, M, Return or the arrows change the music.", "Q opens the crafting menu.",
                },
            };
            // Keys spawn at (3, 2) and fruit at (-3, 2), on either side of the player at the
            // origin.
            g.keySpawn = Make("KeySpawn", null, 3, 2).transform;
            g.fruitSpawn = Make("FruitSpawn", null, -3, 2).transform;
            g.keyItemPickup = Prefab("Key", k => { k.Add<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 0.5f; }); k.Add<ItemPickup>(p => p.itemButton = keyButton); });
            g.fruitPickup = Prefab("Fruit", f => { f.Add<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 0.5f; }); f.Add<FruitPickup>(); });
        });
        // The one sound is named "PlayerDeath", the name the death code can look up.
        Make("AudioManager").Add<AudioManager>(a => a.sounds = new[] { new Sound { name = "PlayerDeath", clip = new AudioClip { name = "PlayerDeath", length = 1 }, volume = 1, pitch = 1 } });
        // stickWalls keeps its empty default, so this level has no walls for enemies to target.
        Make("StickWalls").Add<StickWallArray>();

        HealthBar healthBar = BuildHealthBar(canvas.transform);

        // Pause, crafting and death menus.
        GameObject pause = Make("PauseMenu", canvas.transform);
        GameObject crafting = Make("CraftingMenu", canvas.transform);
        GameObject death = Make("DeathMenu", canvas.transform);
        GameObject bait = Make("PoisonBait", crafting.transform);
        bait.Add<Button>();
        crafting.Add<CraftingRecipes>(r =>
        {
            // Each field name gets a label made under the crafting menu; a misspelled name makes
            // GetField return null and SetValue throw.
            foreach (string label in new[] { "poisonBaitAmountGathered", "animalEyeAmountGathered", "stickAmountGathered", "oilFlaskAmountGathered",
                "potassiumNitrateAmountGathered", "sulfurAmountGathered", "bambooAmountGathered", "journal_stickAmountGathered" })
                Set(r, label, Label(label, crafting.transform));
            Set(r, "poisonBaitButton", Prefab("PoisonBaitButton", b => b.Add<Image>()));
            Set(r, "torchButton", Prefab("TorchButton", b => b.Add<Image>()));
            Set(r, "smokeBombButton", Prefab("SmokeBombButton", b => b.Add<Image>()));
            r.quibbsJournalButton = Prefab("QuibbsJournalButton", b => b.Add<Image>());
        });
        canvas.Add<PauseMenu>(p => { p.pauseMenuUI = pause; p.craftingMenuUI = crafting; p.deathMenuUI = death; p.itemSlot = slots[0]; p.baitItem = bait; });
        // The menus are deactivated only after PauseMenu has been given them, so they start
        // hidden.
        pause.SetActive(false);
        crafting.SetActive(false);
        death.SetActive(false);

        // The player is built after the UI because it takes the health bar, death menu and slots.
        GameObject body = Player(canvas.transform, healthBar, death, slots);
        GameObject torches = Make("Torch", body.transform);
        // The light sits under TorchSprite under Torch, and Torch is a child of the body, so it
        // follows the player.
        Make("Light", Make("TorchSprite", torches.transform).transform).Add<UnityEngine.Rendering.Universal.Light2D>();
        torches.Add<TorchManager>(t => t.torchParent = torches.transform);

        // One melee enemy: a container holding the body with its AI, stats and seeker.
        GameObject enemy = Make("Enemy", null, 8, 0);
        // The enemy body is 8 units right of the player.
        GameObject gfx = Make("Body", enemy.transform, 8, 0);
        gfx.layer = EnemyLayer;
        // The enemy's animator gets no controller.
        Animator enemyAnimator = gfx.Add<Animator>();
        gfx.Add<CircleCollider2D>(c => c.radius = 0.5f);
        gfx.Add<Seeker>();
        gfx.Add<Rigidbody2D>(r => { r.drag = 1.5f; r.gravityScale = 0; });
        // With 40 health, the enemy dies after two hits of 20 each, either melee or knife.
        gfx.Add<EnemyStats>(s => { s.enemy = gfx.transform; s.animator = enemyAnimator; s.maxHealth = 40; });
        gfx.Add<EnemyAI>(e =>
        {
            e.enemyGFX = gfx.transform;
            e.enemyAnimator = enemyAnimator;
            // 1 << 8 = 256, the layer the player's body is on.
            e.playerLayer = 1 << PlayerLayer;
            e.attackDamage = 10;
            e.startTime = 1f;
            // WalkAway is placed at (12, 0), four units past the enemy.
            e.walkAwayTrans = Make("WalkAway", null, 12, 0).transform;
            e.walkAudio = gfx.Add<AudioSource>();
            e.audioClip = new[] { new AudioClip { name = "Step", length = 0.2f } };
        });
    }
}
