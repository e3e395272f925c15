/*
 * Drives the game's scene flow and persistent managers on a scripted runtime. Each test registers
 * scene builders by name, loads index 0, advances frames with Engine.Step, and reads the active
 * build index. The assertions treat registration order as the build index. A scene change is
 * always a request followed by FadeOut(changer), which walks the LevelChanger animator from Idle
 * into FadeOut and then delivers the end-of-fade message. Keepers builds the objects expected to
 * survive loads, so tests can check that first copies live on and later copies are destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

public class FlowTests
{
    /// <summary>The LevelChanger with its fade animator (Idle -> FadeOut on the trigger).</summary>
    internal static LevelChanger Changer()
    {
        // The controller is built in code so tests can check the state name; FadeOut is reached
        // only when the "FadeOut" trigger is set.
        var c = new RuntimeAnimatorController();
        c.AddTransition(c.AddState("Idle"), c.AddState("FadeOut")).When("FadeOut");
        Animator animator = World.Make("LevelChanger").Add<Animator>(a => a.runtimeAnimatorController = c);
        // The animator is assigned explicitly because FadeOut and other tests read
        // changer.animator to check the state.
        return animator.gameObject.Add<LevelChanger>(l => l.animator = animator);
    }

    /// <summary>
    /// Compared against registration positions, e.g. 1 means the second registered scene
    /// ("MainMenu" in the first test).
    /// </summary>
    static int Active => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Plays the fade-out clip to its end event.</summary>
    static void FadeOut(LevelChanger changer)
    {
        // Two frames pass before the check so the fade request reaches the animator; the assert
        // fails here if the fade never started.
        Engine.Step(2);
        Assert.True(changer.animator.GetCurrentAnimatorStateInfo(0).IsName("FadeOut"));
        // Delivers the end-of-clip event by name, as the fade animation would when it finishes.
        changer.SendMessage("OnFadeComplete");
        // Two more frames let the load complete and the next scene's builder run.
        Engine.Step(2);
    }

    /// <summary>
    /// Builds the three objects meant to persist and returns their GameObjects, so callers can
    /// later tell which were destroyed.
    /// </summary>
    static GameObject[] Keepers() => new[]
    {
        Changer().gameObject, World.Make("MenuUI").Add<MenuUI>().gameObject,
        World.Make("EventSystemStandard").Add<EventSystemStandard>().gameObject,
    };

    [Fact]
    public void TitleToFirstLevelAndOnThroughTheTransitions()
    {
        World.New();
        GameObject title = null, end = null;
        GameObject[] first = null, later = null;
        MainMenu menu = null;
        SceneManager.Register("Title", () => { first = Keepers(); title = World.Make("Title"); title.Add<ProductionTitle>(); });
        SceneManager.Register("MainMenu", () => { later = Keepers(); menu = World.Make("Menu").Add<MainMenu>(); });
        SceneManager.Register("Level1", () => { World.Level(); World.Make("Exit").Trigger().Add<ExitTransition>(); });
        SceneManager.Register("Flashback", () => World.Make("Card").Add<FlashbackTitleTransitionTimer>(t => t.readTime = 0.5f));
        SceneManager.Register("Credits", () => { end = World.Make("End"); end.Add<EndConfirmation>(); });
        SceneManager.LoadScene(0);
        Engine.Step();
        LevelChanger changer = LevelChanger.instance;

        title.SendMessage("GenerateMainMenuEvent");
        FadeOut(changer);
        Assert.Equal(1, Active);
        Assert.All(first, k => Assert.True(k != null));
        Assert.All(later, k => Assert.True(k == null));
        Assert.True(LevelChanger.instance == changer);

        menu.PlayGame();
        FadeOut(changer);
        Assert.Equal(2, Active);
        GameObject body = PlayerMovement.instance.gameObject;

        FadeOut(changer); // the exit trigger touched the player
        Assert.Equal(3, Active);
        World.Seconds(0.5f);
        FadeOut(changer);
        Assert.Equal(4, Active);
        Assert.True(body != null && GameManager.instance != null && DialogueManager.instance != null && AudioManager.instance != null);

        end.SendMessage("Event"); // the end confirmation leads back to the production title
        FadeOut(changer);
        Assert.Equal(0, Active);

        // A MainMenu built outside any scene is enough to call QuitGame; the runtime records the
        // call in Application.quitCalled.
        new GameObject("Quit").Add<MainMenu>().QuitGame();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void SecondCopiesOfThePersistentObjectsDestroyThemselves()
    {
        World.New();
        GameObject[] copies = null;
        // "Level" creates the originals through World.Level and Keepers; "Next" builds a second
        // copy of every persistent type.
        SceneManager.Register("Level", () => { World.Level(); Keepers(); });
        SceneManager.Register("Next", () => copies = new[]
        {
            World.Make("GameManager").Add<GameManager>(g => { g.audioClip = g.gameObject.Add<AudioSource>(); g.playAmount = 1; }).gameObject,
            Program.Player(World.Make("Canvas").transform, Program.BuildHealthBar(null), null, new GameObject[0]).transform.parent.gameObject,
            World.Make("DialogueManager").Add<DialogueManager>().gameObject,
            World.Make("AudioManager").Add<AudioManager>(a => a.sounds = new Sound[0]).gameObject,
            Changer().gameObject, World.Make("MenuUI").Add<MenuUI>().gameObject,
            World.Make("EventSystemStandard").Add<EventSystemStandard>().gameObject,
        });
        SceneManager.LoadScene(0);
        Engine.Step();
        Func<Component[]> instances = () => new Component[] { GameManager.instance, Player.instance, DialogueManager.instance, AudioManager.instance,
            LevelChanger.instance, MenuUI.instance, EventSystemStandard.instance, PlayerMovement.instance, PlayerStats.instance, PlayerCombat.instance, ProneManager.instance };
        Component[] kept = instances();
        SceneManager.LoadScene(1);
        // Two frames give the copies time to destroy themselves.
        Engine.Step(2);
        // UnityEngine.Object's == reports destroyed objects as null, which is how the test sees
        // each copy is gone.
        Assert.All(copies, c => Assert.True(c == null));
        Assert.All(kept, k => Assert.True(k != null));
        Assert.Equal(kept, instances());
    }

    /// <summary>
    /// Each row gives an entry type, the Y the player body should land on, and the dialogue text
    /// expected in the new level; the frog fort has no dialogue, so it expects "".
    /// </summary>
    [Theory]
    [InlineData(typeof(CaveInteractable), -0.5f, "Hi")]
    [InlineData(typeof(CatHouseInteractable), 0.44f, "Hi")]
    [InlineData(typeof(BoatInteractable), 0.32f, "Hi")]
    [InlineData(typeof(FrogFortInteractable), -1.05333626f, "")]
    public void AreaEntryLoadsItsLevelAndPlacesThePlayer(Type entry, float offsetY, string said)
    {
        World.New();
        SceneManager.Register("Forest", () => { });
        SceneManager.Register("Inside", () => { });
        GameObject body = World.Level(at: new Vector3(2, 1));
        LevelChanger changer = Changer();
        var hi = new DialogueScript { sentences = new[] { "Hi" } };
        // The same one-line script is set into three private fields by name; no frog fort field is
        // set.
        foreach (string f in new[] { "caveDialogue", "catDialogue", "dockDialogue" }) World.Set(changer, f, hi);
        World.Set(World.Make("Door", null, new Vector3(4, 1)).AddComponent(entry), "levelToLoad", 1);
        Engine.Step();
        World.Tap(KeyCode.I);
        Assert.True(Player.instance.levelTransition);
        FadeOut(changer);
        // A short wait after the load gives the dialogue time to show its first sentence.
        World.Seconds(0.1f);
        Assert.Equal(1, Active);
        Assert.Equal(said, DialogueManager.instance.dialogueText.text);
        // Every area flag must be cleared once the entry has been handled.
        Assert.False(changer.caveEntered || changer.catHouseEntered || changer.dockEntered || changer.frogFortEntered);
        Assert.True(Player.instance.transform.position == Vector3.zero);
        Assert.True(body.transform.position == new Vector3(0, offsetY));
        // Only X movement stays free: Y position and rotation are frozen together.
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, PlayerMovement.instance.rb.constraints);
        Assert.True(PlayerMovement.instance.sceneMovementChange);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StatueOpensTheFlashbackOnlyWithTheGem(bool gem)
    {
        World.New();
        World.Level();
        Engine.Flush();
        LevelChanger changer = Changer();
        GameObject statue = World.Make("Statue", null, new Vector3(1, 0));
        Animator animator = statue.Add<Animator>();
        statue.Add<StatueNewArea>(s => { s.levelToLoad = 3; s.missingGem = new DialogueScript { sentences = new[] { "Gem" } }; });
        GameManager.instance.hasHermGem = gem;
        Engine.Step();
        World.Tap(KeyCode.I, 5);
        Assert.Equal(gem, animator.GetBool("DestroyItem"));
        Assert.False(GameManager.instance.hasHermGem);
        Assert.Equal(gem ? "" : "Gem", DialogueManager.instance.dialogueText.text);
        // Without the gem, only the dialogue and the unchanged animator are checked.
        if (!gem) return;
        // The destroy animation's event is what starts the flashback fade and removes the statue.
        statue.SendMessage("AnimationEvent");
        Engine.Step();
        Assert.True(changer.statueFlashBack && Player.instance.levelTransition);
        Assert.True(changer.animator.GetCurrentAnimatorStateInfo(0).IsName("FadeOut"));
        Assert.True(statue == null);
    }

    [Fact]
    public void TorchHandlerInTheCaveKeepsTheTorchOffAndLeadsToLevelTwo()
    {
        World.New();
        World.Level();
        LevelChanger changer = Changer();
        Engine.Flush();
        Player.instance.offsetY = 1;
        PlayerMovement.instance.sceneMovementChange = true;
        PlayerMovement.instance.animator.SetBool("torchUsed", true);
        World.Make("CaveExit").Trigger().Add<TorchHandlerHermCave>();
        Engine.Step(2);
        Assert.False(PlayerMovement.instance.animator.GetBool("torchUsed"));
        Assert.True(changer.animator.GetCurrentAnimatorStateInfo(0).IsName("FadeOut"));
        Assert.True(Player.instance.levelTransition);
        Assert.Equal(0, Player.instance.offsetY);
        Assert.False(PlayerMovement.instance.sceneMovementChange);
    }

    [Fact]
    public void TutorialStepsAdvanceOnlyInOrderThenSpawnKeyAndFruitOnce()
    {
        World.New();
        World.Level(tutorial: true);
        Engine.Step();
        DialogueManager dm = DialogueManager.instance;
        // Each tutorial step needs its own input: J taps give 1, two frames of D give 2, and the
        // loop continues from K.
        World.Tap(KeyCode.J, 2);
        Assert.Equal(1, dm.sentenceCount);
        Input.Hold(KeyCode.D);
        Engine.Step(2);
        Assert.Equal(2, dm.sentenceCount);
        World.Tap(KeyCode.K, 2);
        Input.Release(KeyCode.D);
        KeyCode[] keys = { KeyCode.I, KeyCode.J, KeyCode.L, KeyCode.Space, KeyCode.I, KeyCode.Tab, KeyCode.Return };
        int[] counts = { 3, 4, 5, 6, 7, 8, 9 };
        for (int i = 0; i < keys.Length; i++)
        {
            World.Tap(keys[i], 2);
            Assert.Equal(counts[i], dm.sentenceCount);
        }
        // Ten Q taps finish the last step; the dialogue ends on "Pause" and is no longer
        // displayed.
        World.Tap(KeyCode.Q, 10);
        Assert.Equal("Pause", dm.dialogueText.text);
        Assert.False(GameManager.instance.DialogueDisplayed());
        Assert.Equal(1, GameManager.instance.playAmount);
        Assert.True(PlayerStats.instance.keyState);
        Assert.True(GameObject.Find("Key(Clone)") != null && GameObject.Find("Fruit(Clone)") != null);
        // Clearing keyState and stepping one frame shows it is set again.
        PlayerStats.instance.keyState = false;
        Engine.Step();
        Assert.True(PlayerStats.instance.keyState);
    }

    [Fact]
    public void KillsScoreAfterANegativeResetAndGrantExtraLives()
    {
        World.New();
        World.Level();
        TextMeshProUGUI text = World.Make("Score").Add<TextMeshProUGUI>();
        World.Make("ScoreCount").Add<GameScoreCount>(g => g.scoreCount = text);
        Engine.Flush();
        // Starting at -3 and killing enemies worth 5, 10 and 9 gives 24, not 21, so the negative
        // score is dropped before the first kill is added.
        GameManager.instance.scoreCount = -3;
        foreach (int amount in new[] { 5, 10, 9 })
        {
            // maxHealth 1 lets one hit kill; attackDamage 0 keeps the enemy from hurting the
            // player during the 60 J taps.
            World.Enemy<EnemyAI, EnemyStats>(new Vector3(1, 0), stats: s => { s.maxHealth = 1; s.scoreAmount = amount; }, ai: e => e.attackDamage = 0);
            Engine.Step();
            World.Tap(KeyCode.J, 60);
        }
        Assert.Equal(24, GameManager.instance.scoreCount);
        Assert.Equal("24", text.text);
        Assert.Equal(2, GameManager.instance.extraLifeCount);
        // Dropping to 25 shows the maximum is 100 here; 25/100 = 0.25 is the fraction the filler
        // colour is lerped by.
        PlayerStats.instance.TakeDamage(75);
        Assert.Equal(25, HealthBar.instance.slider.value);
        Assert.Equal(Color.Lerp(Color.red, Color.green, 0.25f), HealthBar.instance.healthBarFiller.color);
    }

    [Fact]
    public void MuteCyclesTracksAndSilenceAndSoundsPlayByName()
    {
        World.New();
        World.Level();
        Engine.Flush();
        GameManager gm = GameManager.instance;
        // Two equal clips let the test tell which track the mute key selected.
        var clips = new[] { new AudioClip { length = 9 }, new AudioClip { length = 9 } };
        World.Set(gm, "ambientNoise", clips);
        gm.ambientVolume = 0.3f;
        gm.guitarVolume = 0.6f;
        Engine.Step();
        // M cycles: first ambient clips[1] at 0.3, then clips[0] at the guitar volume 0.6, then
        // silence with tuneCount back to 0.
        World.Tap(KeyCode.M, 2);
        Assert.True(gm.audioClip.clip == clips[1] && gm.audioClip.isPlaying);
        Assert.Equal(0.3f, gm.audioClip.volume);
        World.Tap(KeyCode.M, 2);
        Assert.True(gm.audioClip.clip == clips[0]);
        Assert.Equal(0.6f, gm.audioClip.volume);
        World.Tap(KeyCode.M, 2);
        Assert.Equal(0f, gm.audioClip.volume);
        Assert.Equal(0, gm.tuneCount);
        // With a ThemeMusicPlayer present, another M press keeps the volume at 0.
        World.Make("Theme").Add<ThemeMusicPlayer>();
        World.Tap(KeyCode.M, 2);
        Assert.Equal(0f, gm.audioClip.volume);

        AudioManager.instance.Play("PlayerDeath");
        Assert.Equal(1, AudioManager.instance.sounds[0].source.playCount);
        AudioManager.instance.Play("Nope");
        // An unknown name plays nothing and logs a warning.
        Assert.Contains("Warning: Sound: Nope not found!", Debug.logged);

        var mixer = new AudioMixer();
        SettingsMenu settings = World.Make("Settings").Add<SettingsMenu>(s => s.audioMixer = mixer);
        settings.SetVolume(-20);
        Assert.True(mixer.GetFloat("volume", out float v) && v == -20);
        settings.SetFullScreen(false);
        Assert.False(Screen.fullScreen);
        // Restores full screen so later tests start from the default.
        settings.SetFullScreen(true);
    }

    static PauseMenu Menus(out GameObject pause, out GameObject crafting)
    {
        Engine.Flush();
        GameObject p = pause = World.Make("PauseMenuUI"), c = crafting = World.Make("CraftingMenuUI");
        pause.SetActive(false);
        crafting.SetActive(false);
        // The static flag carries over between tests, so it is cleared before the menu is built.
        PauseMenu.gameIsPaused = false;
        return World.Make("PauseMenu").Add<PauseMenu>(m =>
        {
            m.pauseMenuUI = p;
            m.craftingMenuUI = c;
            // The player's own death menu is shared so the pause test can block input by
            // activating it.
            m.deathMenuUI = PlayerStats.instance.deathMenuUI;
            m.itemSlot = World.Make("Slot");
            m.baitItem = World.Make("Bait");
        });
    }

    [Fact]
    public void EscapePausesResumeResumesQTogglesCraftingAndQuitQuits()
    {
        World.New();
        World.Level();
        PauseMenu menu = Menus(out GameObject pause, out GameObject crafting);
        Engine.Step();
        World.Tap(KeyCode.Escape);
        // Escape pauses: the menu shows, time stops, the cursor appears and the health bar hides.
        Assert.True(pause.activeSelf && PauseMenu.gameIsPaused && Cursor.visible);
        Assert.Equal(0, Time.timeScale);
        Assert.False(HealthBar.instance.gameObject.activeSelf);
        menu.Resume();
        Assert.True(!pause.activeSelf && !PauseMenu.gameIsPaused && HealthBar.instance.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Two Q taps open crafting and select baitItem; one more closes it and time keeps running.
        World.Tap(KeyCode.Q, 2);
        Assert.True(crafting.activeSelf && PauseMenu.gameIsPaused);
        Assert.True(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == menu.baitItem);
        World.Tap(KeyCode.Q);
        Assert.True(!crafting.activeSelf && !PauseMenu.gameIsPaused);
        Assert.Equal(1, Time.timeScale);

        // While the death menu is active, neither Escape nor Q opens anything.
        PlayerStats.instance.deathMenuUI.SetActive(true);
        World.Tap(KeyCode.Escape);
        World.Tap(KeyCode.Q);
        Assert.False(pause.activeSelf || crafting.activeSelf || PauseMenu.gameIsPaused);

        // Time is stopped first so the test can see QuitGame set it back to 1.
        Time.timeScale = 0;
        menu.QuitGame();
        Assert.True(Application.quitCalled);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(7, -1)]
    [InlineData(0, -1)]
    public void RestartTakesTheScorePenalty(int score, int after)
    {
        World.New();
        World.Level();
        PauseMenu menu = Menus(out _, out _);
        Engine.Step();
        GameManager.instance.scoreCount = score;
        menu.Restart();
        Assert.Equal(after, GameManager.instance.scoreCount);
    }
}
