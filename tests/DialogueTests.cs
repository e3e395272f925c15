/*
 * Drives the dialogue flow through a scripted world and checks its effects: letter-by-letter text,
 * the player being frozen and then released, story progress counting, speakers that remove
 * themselves after talking, the end sequence and the timed pickup spawner. Each test starts from
 * World.New and, except the spawner test, World.Level. Time then moves on through Engine.Step or
 * World.Seconds before each assertion, so the expected text depends on how many steps pass between
 * calls. Say and Text keep scripts short and read the shared dialogue text box.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// Builds a script whose sentences show in the given order. Each DisplayNextSentence call moves
    /// one sentence on, and the tests expect a call past the last sentence to close the
    /// conversation.
    /// </summary>
    static DialogueScript Say(params string[] s) => new DialogueScript { sentences = s };
    /// <summary>
    /// Reads the singleton manager's text component, so it shows whatever has been typed so far
    /// rather than the whole sentence.
    /// </summary>
    static string Text => DialogueManager.instance.dialogueText.text;

    [Fact]
    public void TriggerButtonTalksLetterByLetterWhileThePlayerIsFrozen()
    {
        World.New();
        World.Level();
        GameObject letter = World.Make("Letter");
        letter.Add<Image>();
        DialogueTriggerButton button = letter.Add<DialogueTriggerButton>(d => d.dialogue = Say("Hi", "Bye"));
        Engine.Step();
        button.Use();
        // Only the first letter is visible right after Use. The full "Hi" is expected after three
        // more steps, while the dialogue is still open.
        Assert.Equal("H", Text);
        Engine.Step(3);
        Assert.Equal("Hi", Text);
        Assert.True(GameManager.instance.DialogueDisplayed());
        Assert.Equal(0, PlayerMovement.instance.moveSpeedPlaceHolder);
        Assert.Equal(RigidbodyType2D.Static, PlayerMovement.instance.rb.bodyType);
        Assert.True(PlayerStats.instance.isInvulnerable && !PlayerCombat.instance.enabled);
        DialogueManager.instance.DisplayNextSentence();
        Engine.Step(4);
        Assert.Equal("Bye", Text);
        DialogueManager.instance.DisplayNextSentence();
        Engine.Step(6);
        Assert.False(GameManager.instance.DialogueDisplayed());
        Assert.Equal(RigidbodyType2D.Dynamic, PlayerMovement.instance.rb.bodyType);
        // Closing restores the placeholder speed to 4 / 1.5, about 2.667. It is compared to three
        // decimal places because it is a float quotient.
        Assert.Equal(4f / 1.5f, PlayerMovement.instance.moveSpeedPlaceHolder, 3);
        Assert.True(!PlayerStats.instance.isInvulnerable && PlayerCombat.instance.enabled);
        // Finishing the trigger button's conversation moves the story index to 1 and removes the
        // letter object. Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.Equal(1, GameManager.instance.storyDialogueIndex);
        Assert.True(letter == null);
    }

    [Fact]
    public void JournalButtonUnlocksAfterTheFifthConversation()
    {
        World.New();
        World.Level();
        Engine.Step();
        GameObject journal = GameManager.instance.craftingMenuQuibbJournalButton;
        // Each pass opens a one-sentence script and advances once, which closes it. The journal
        // button must stay hidden before each of the five passes and appear only after the fifth,
        // when the index reaches 5.
        for (int i = 0; i < 5; i++)
        {
            Assert.False(journal.activeSelf);
            DialogueScript s = Say("Hello");
            // StartDialogue takes the script by ref, and a ref argument must be an assignable
            // variable, so a local is needed on each pass.
            DialogueManager.instance.StartDialogue(ref s);
            DialogueManager.instance.DisplayNextSentence();
        }
        Assert.True(journal.activeSelf);
        Assert.Equal(5, GameManager.instance.storyDialogueIndex);
    }

    /// <summary>
    /// Frog legs without Miyazaki say "Legs" and use up the legs. Neither says "None". Both say
    /// "Found", keep the legs and reveal the inactive Miyazaki object. In every case the CCL object
    /// is removed after talking.
    /// </summary>
    [Theory]
    [InlineData(true, false, "Legs")]
    [InlineData(false, false, "None")]
    [InlineData(true, true, "Found")]
    public void CCLTalksByFrogLegsAndMiyazaki(bool legs, bool found, string said)
    {
        World.New();
        World.Level();
        Engine.Flush();
        GameObject miyazaki = World.Make("Miyazaki");
        miyazaki.SetActive(false);
        GameObject ccl = World.Make("CCL", null, new Vector3(1, 0));
        CCLInteractable c = ccl.Add<CCLInteractable>();
        // The three scripts carry different single words, so Text shows which branch was taken.
        World.Set(c, "hasFrogLegDialogue", Say("Legs"));
        World.Set(c, "hasNoFrogLegDialogue", Say("None"));
        World.Set(c, "foundMiyazaki", Say("Found"));
        World.Set(c, "miyazaki", miyazaki);
        GameManager.instance.hasFrogLegs = legs;
        GameManager.instance.foundMiyazaki = found;
        Engine.Step();
        World.Tap(KeyCode.I, 8);
        Assert.Equal(said, Text);
        Assert.True(ccl == null);
        Assert.Equal(legs && found, GameManager.instance.hasFrogLegs);
        Assert.Equal(found, miyazaki.activeSelf);
    }

    [Fact]
    public void GrandMasterFollowsUpAndBossSpriteTalksOnItsClipEvent()
    {
        World.New();
        World.Level();
        // The grand master speaks without any call from the test. Advancing its only sentence
        // brings up the Randy script instead of just closing.
        World.Make("GrandMaster").Add<GrandMasterDialogue>(g => { g.dialogue = Say("Master"); g.randyDialogueScript = Say("Randy"); });
        GameObject boss = World.Make("Boss");
        boss.Add<BossSpriteDialogue>(b => b.flashBackDialogue = Say("Boss"));
        Engine.Step(8);
        Assert.Equal("Master", Text);
        DialogueManager.instance.DisplayNextSentence();
        Engine.Step(8);
        Assert.Equal("Randy", Text);
        // SendMessage calls the clip-event method by name. The boss's flashback text is expected
        // to appear after it.
        boss.SendMessage("AnimationEvent");
        Engine.Step(8);
        Assert.Equal("Boss", Text);
    }

    [Fact]
    public void EndDialogueFadesToTheTitleAndClearsTheScore()
    {
        World.New();
        World.Level();
        LevelChanger changer = FlowTests.Changer();
        GameObject end = World.Make("End");
        GameObject panel = World.Make("Panel", end.transform);
        EndDialogueManager manager = end.Add<EndDialogueManager>(m => m.dialogueText = panel.Add<TextMeshProUGUI>());
        Engine.Step(2);
        // The score is set after the two start-up steps, so the later 0 shows that ending the
        // dialogue cleared it.
        GameManager.instance.scoreCount = 9;
        manager.StartDialogue(Say("Fin"));
        Engine.Step(4);
        Assert.Equal("Fin", manager.dialogueText.text);
        // Advancing past the only sentence hides the panel, zeroes the score and puts the level
        // changer's layer 0 into its FadeOut state.
        manager.DisplayNextSentence();
        Engine.Step();
        Assert.False(panel.activeSelf);
        Assert.Equal(0, GameManager.instance.scoreCount);
        Assert.True(changer.animator.GetCurrentAnimatorStateInfo(0).IsName("FadeOut"));
    }

    [Fact]
    public void DialogueItemSpawnerSpawnsEachWaveAfterThePickupIsGone()
    {
        World.New();
        // The tag is how the test finds each spawned copy. FindGameObjectWithTag returns one
        // match, so the checks rely on one pickup existing at a time.
        GameObject pickup = World.Prefab("Note", n => n.tag = "DialoguePickUp");
        Transform[] points = { World.Make("P0", null, new Vector3(1, 0)).transform, World.Make("P1", null, new Vector3(2, 0)).transform };
        DialogueItemSpawner spawner = World.Make("Spawner").Add<DialogueItemSpawner>(s =>
        {
            // With one-second wave gaps, one pickup per wave and spawn rate 1, 2.5 seconds is
            // enough for the first copy to appear at P0. The spawner then sits in WAITING until
            // that copy is destroyed.
            s.timeBetweenWaves = 1;
            s.spawnPoints = points;
            s.waves = new[] { new DialogueItemSpawner.Wave { enemy = pickup.transform, enemyAmount = 1, spawnRate = 1 }, new DialogueItemSpawner.Wave { enemy = pickup.transform, enemyAmount = 1, spawnRate = 1 } };
        });
        World.Seconds(2.5f);
        GameObject first = GameObject.FindGameObjectWithTag("DialoguePickUp");
        Assert.True(first.transform.position == points[0].position);
        Assert.Equal(DialogueItemSpawner.SpawnState.WAITING, spawner.state);
        Object.Destroy(first);
        // The second wave uses P1, the next spawn point. Once that copy is also destroyed and time
        // passes, the spawner logs "dialogue finished" and destroys itself.
        World.Seconds(12);
        Assert.True(GameObject.FindGameObjectWithTag("DialoguePickUp").transform.position == points[1].position);
        Object.Destroy(GameObject.FindGameObjectWithTag("DialoguePickUp"));
        World.Seconds(17);
        Assert.Contains("dialogue finished", Debug.logged);
        Assert.True(spawner == null);
    }
}
