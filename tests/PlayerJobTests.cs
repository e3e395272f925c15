/*
 * Exercises the player's moves and states end to end through the World helpers. Each test builds
 * the first level's core with World.Level, drives frames with Engine.Step or World.Seconds and
 * keys through Input, then reads back positions, health, slider values and animator parameters.
 * Cooldowns are checked twice: a press inside the cooldown must change nothing, and a press after
 * it must act again. The assertions bound timings by the frames run between calls, so adding or
 * removing a step between a press and its check shifts what they measure.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerJobTests
{
    /// <summary>
    /// Evaluated on every access rather than cached, so it always reads the instance of the player
    /// built most recently.
    /// </summary>
    static PlayerMovement Move => PlayerMovement.instance;
    static PlayerStats Stats => PlayerStats.instance;
    /// <summary>
    /// Walking speed without a torch, the value moveSpeedPlaceHolder returns to once an effect
    /// ends: 4 / 1.5 ≈ 2.667 units a second.
    /// </summary>
    const float Walk = 4f / 1.5f;

    [Fact]
    public void J8_DodgeRollsFasterThenWaitsOutItsCooldownOnTheRollBar()
    {
        World.New();
        Transform body = World.Level().transform;
        Engine.Flush();
        var bar = Move.rollSliderUI;
        // One frame of D before Space gives the roll a rightward facing.
        Input.Hold(KeyCode.D);
        Engine.Step();
        World.Tap(KeyCode.Space);
        // A roll empties the roll bar at once; within 0.5 s it carries the body 2.5–3 units, more
        // than the ≈1.33 that walking at Walk would cover.
        Assert.Equal(0f, bar.value);
        World.Seconds(0.5f);
        float afterRoll = body.position.x;
        Assert.InRange(afterRoll, 2.5f, 3f);
        // Pressed again inside the cooldown: the next 0.5 s adds only 1.3–1.5 units, the walking
        // distance, so no second roll started, while the bar has refilled to about 1 after one
        // second.
        World.Tap(KeyCode.Space);
        World.Seconds(0.5f);
        Assert.InRange(body.position.x - afterRoll, 1.3f, 1.5f);
        Assert.InRange(bar.value, 1f, 1.1f);
        // By two seconds in all the bar is full, and the next press rolls and empties it again.
        World.Seconds(1f);
        Assert.Equal(bar.maxValue, bar.value);
        World.Tap(KeyCode.Space);
        Assert.Equal(0f, bar.value);
    }

    [Fact]
    public void J8_SideViewArrivalMovesOnlyHorizontallyAtTorchSpeedWithTheCameraFollowing()
    {
        World.New();
        Transform body = World.Level(at: new Vector3(3, 2)).transform;
        Vector3 offset = new Vector3(0, 0, -10);
        Transform cam = null;
        // FadeToLevel(2) must load SideView, the third scene registered here; only that scene's
        // builder sets cam, a camera following the body with offset (0, 0, -10) and speed 5.
        SceneManager.Register("Level", () => { });
        SceneManager.Register("Cave", () => { });
        SceneManager.Register("SideView", () => cam = World.Make("Camera").Add<FollowPlayerCam>(c => { c.target = body; c.offset = offset; c.speed = 5; }).transform);
        LevelChanger changer = World.Make("LevelChanger").Add<LevelChanger>(l => { l.animator = l.gameObject.Add<Animator>(); l.statueFlashBack = true; });
        Engine.Step();
        GameManager.instance.hasTorch = true;
        changer.FadeToLevel(2);
        // Sending OnFadeComplete does what the fade clip's animation event would, finishing the
        // change that FadeToLevel started.
        changer.gameObject.SendMessage("OnFadeComplete");
        Input.Hold(KeyCode.D);
        // W is held as well, yet y stays 0 and the Vertical parameter stays 0, so this view takes
        // only horizontal input.
        Input.Hold(KeyCode.W);
        World.Seconds(1);
        Assert.Equal(0f, body.position.y, 3);
        Assert.InRange(body.position.x, 3.9f, 4.1f);
        Assert.Equal(0f, Move.animator.GetFloat("Vertical"));
        Input.Release(KeyCode.D);
        // With D released the body stops; one second at camera speed 5 must bring the camera
        // within 0.05 of body plus offset.
        World.Seconds(1);
        Assert.True(Vector3.Distance(cam.position, body.position + offset) < 0.05f);
    }

    [Fact]
    public void J9_MeleeCooldownGatesTheHitAndTheGatherersOnTheSamePressAndSettlesAtZero()
    {
        World.New();
        World.Level();
        GameObject minion = World.Drop("Minion");
        // EnemyAI is disabled so the cactus stays at (1, 0); maxHealth 1000 keeps it alive across
        // hits, and each hit spawns one Minion.
        CactiSpawnStats cacti = World.Enemy<EnemyAI, CactiSpawnStats>(new Vector3(1, 0), e => e.enabled = false,
            s => { s.maxHealth = 1000; s.spawnLength = 1; s.enemyPrefab = minion; }).GetComponentInChildren<CactiSpawnStats>();
        Bamboo bamboo = World.Make("Bamboo", null, new Vector3(0, 1)).Add<Bamboo>();
        // atkRange is a private serialized field, reached through World.Set, giving the bamboo at
        // (0, 1) a reach of 2.
        World.Set(bamboo, "atkRange", 2f);
        World.Set(bamboo, "bambooItem", World.Drop("BambooItem"));
        Engine.Step();
        PlayerCombat combat = PlayerCombat.instance;

        World.Tap(KeyCode.J);
        // A single J press both hits the cactus for 20 (1000 to 980), spawning a minion, and cuts
        // one bamboo item.
        Assert.Equal((980, 1, 1), (cacti.currentHealth, Spawned.Count("Minion"), Spawned.Count("BambooItem")));
        Assert.Equal(0f, combat.meleeSliderUI.value);
        World.Seconds(1);
        // One second later the press is still inside the cooldown: health and both counts are
        // unchanged.
        World.Tap(KeyCode.J);
        Assert.Equal((980, 1, 1), (cacti.currentHealth, Spawned.Count("Minion"), Spawned.Count("BambooItem")));
        World.Seconds(1.1f);
        // After 2.1 s in all the cooldown has run out: nextAtkTime is back to 0 and the slider is
        // full.
        Assert.Equal(0f, combat.nextAtkTime);
        Assert.Equal(combat.meleeSliderUI.maxValue, combat.meleeSliderUI.value);
        World.Tap(KeyCode.J);
        // The third press lands like the first: 960, with a second minion and a second item.
        Assert.Equal((960, 2, 2), (cacti.currentHealth, Spawned.Count("Minion"), Spawned.Count("BambooItem")));
    }

    [Fact]
    public void J10_RangedThrowsTowardTheFacingAndHitsTheEnemyOnItsCooldown()
    {
        World.New();
        World.Level();
        // Enemy with its AI disabled, 4 units to the right of the player.
        EnemyStats enemy = World.Enemy<EnemyAI, EnemyStats>(new Vector3(4, 0), e => e.enabled = false).GetComponentInChildren<EnemyStats>();
        Engine.Flush();
        PlayerCombat combat = PlayerCombat.instance;
        combat.thrownWeaponSpeed = 12;
        // One frame of D turns the player right; releasing D before K means the throw's direction
        // comes from the facing, not from held input.
        Input.Hold(KeyCode.D);
        Engine.Step();
        Input.Release(KeyCode.D);
        World.Tap(KeyCode.K);
        Throwable knife = Object.FindObjectOfType<Throwable>();
        // The knife flies along the facing at thrownWeaponSpeed: (12, 0).
        Assert.True(knife.GetComponent<Rigidbody2D>().velocity == new Vector2(12, 0));
        Assert.Equal(0f, combat.throwSliderUI.value);
        World.Seconds(0.5f);
        // At 12 units a second the knife covers the 4 units to the enemy well within 0.5 s and is
        // destroyed by the hit; Unity's == reports a destroyed object as null, while its damage
        // field can still be read on the next line.
        Assert.True(knife == null);
        Assert.Equal(100 - knife.damage, enemy.currentHealth);
        // A press during the cooldown throws nothing.
        World.Tap(KeyCode.K);
        Assert.Null(Object.FindObjectOfType<Throwable>());
        // Waits out the rest of startRangeTime, counting the 0.5 s already spent, so the slider is
        // full and K throws again.
        World.Seconds(combat.startRangeTime - 0.5f);
        Assert.Equal(combat.throwSliderUI.maxValue, combat.throwSliderUI.value);
        World.Tap(KeyCode.K);
        Assert.NotNull(Object.FindObjectOfType<Throwable>());
    }

    [Fact]
    public void J11_HeldBlockTurnsAwayEnemyHits()
    {
        World.New();
        World.Level();
        World.Enemy<EnemyAI, EnemyStats>(new Vector3(1, 0), e => e.attackDamage = 30);
        // Holding L blocks for three seconds: the enemy at (1, 0) does attack, as its log line
        // shows, yet health stays 100.
        Input.Hold(KeyCode.L);
        World.Seconds(3);
        Assert.Contains("We hit Randy", Debug.logged);
        Assert.Equal(100, Stats.currentHealth);
        Input.Release(KeyCode.L);
        // Steps until the first hit lands, capped at 500 frames so a miss fails the assertion
        // instead of looping forever; one 30-damage hit leaves 70.
        for (int i = 0; i < 500 && Stats.currentHealth == 100; i++) Engine.Step();
        Assert.Equal(70, Stats.currentHealth);
    }

    [Fact]
    public void J12_HurtFreezesThenRestoresAndAnExtraLifeComesBeforeDeath()
    {
        World.New();
        GameObject body = World.Level();
        Engine.Step();
        // A hit freezes the legs: two frames later moveSpeedPlaceHolder is 0 and the health bar
        // shows 100 − 30 = 70.
        Stats.TakeDamage(30);
        Engine.Step(2);
        Assert.Equal((0f, 70f), (Move.moveSpeedPlaceHolder, HealthBar.instance.slider.value));
        World.Seconds(0.5f);
        Assert.Equal(Walk, Move.moveSpeedPlaceHolder, 3);

        // With one extra life, a hit of 80 at 70 health would go below zero; instead health resets
        // to 100, the life is spent and its effect plays, with time at normal scale and no death
        // menu.
        GameManager.instance.extraLifeCount = 1;
        Stats.TakeDamage(80);
        Assert.Equal((100, 0, true, 1f), (Stats.currentHealth, GameManager.instance.extraLifeCount, Stats.playerExtraLife.isPlaying, Time.timeScale));
        Assert.False(Stats.deathMenuUI.activeSelf);

        // With no extra life left, 100 damage kills: death menu, isDead, time slowed to 0.5, the
        // PlayerDeath sound (sounds[0] in World.Level) played once, and movement, combat and the
        // collider disabled.
        Stats.TakeDamage(100);
        Assert.True(Stats.deathMenuUI.activeSelf);
        Assert.True(Move.animator.GetBool("isDead"));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(1, AudioManager.instance.sounds[0].source.playCount);
        Assert.False(Move.enabled || PlayerCombat.instance.enabled || body.GetComponent<CapsuleCollider2D>().enabled);
    }

    [Fact]
    public void J12_BleedStacksShareOneTickProneStopsTheLegsAndFoodStaysInItsBounds()
    {
        World.New();
        Transform body = World.Level().transform;
        Engine.Step();
        // Two stacks of 3 applied back to back cost 4 health in total by 3.5 s and nothing more
        // over the next 2 s, with the bar matching.
        BleedDamageManager.instance.ApplyBleedEffect(3);
        BleedDamageManager.instance.ApplyBleedEffect(3);
        World.Seconds(3.5f);
        Assert.Equal(96, Stats.currentHealth);
        World.Seconds(2);
        Assert.Equal((96, 96f), (Stats.currentHealth, HealthBar.instance.slider.value));
        BleedDamageManager.instance.ApplyBleedEffect(0); // one tick, then gone
        World.Seconds(3);
        Assert.Equal(95, Stats.currentHealth);

        // Prone for 1: through 0.9 s the body stays at x 0 despite D and combat is off; by 1.5 s
        // it moves again, combat is back and speed is Walk.
        ProneManager.instance.ApplyEffect(1);
        Input.Hold(KeyCode.D);
        World.Seconds(0.9f);
        Assert.Equal(0f, body.position.x);
        Assert.False(PlayerCombat.instance.enabled);
        World.Seconds(0.6f);
        Assert.True(body.position.x > 0 && PlayerCombat.instance.enabled);
        Assert.Equal(Walk, Move.moveSpeedPlaceHolder, 3);

        // Food clamps at both ends: losing 130 stops at 0, and 60 + 60 stops at 100, the bar's
        // max.
        Stats.LoseFood(130);
        Assert.Equal((0, 0f), (Stats.currentFood, Stats.foodBar.value));
        Stats.Eat(60);
        Stats.Eat(60);
        Assert.Equal((100, 100f, 100f), (Stats.currentFood, Stats.foodBar.value, Stats.foodBar.maxValue));
    }

    [Fact]
    public void J13_TeleportLocksThePlayerAndMagicThrowHoldsTheTorch()
    {
        World.New();
        Transform body = World.Level().transform;
        Engine.Flush();
        // A hand-built controller: Teleport and MagicThrow each last 0.5 s and fall back to
        // Walking on exit, so the test can see their behaviours' effects begin and end.
        var c = new RuntimeAnimatorController();
        AnimatorState walk = c.AddState("Walking", 1f, new WalkingSM());
        c.AddTransition(c.AddState("Teleport", 0.5f, new TeleportationSM()), walk).AfterExit(1f);
        c.AddTransition(c.AddState("MagicThrow", 0.5f, new MagicItemThrowSM()), walk).AfterExit(1f);
        Move.animator.runtimeAnimatorController = c;
        LevelChanger changer = World.Make("LevelChanger").Add<LevelChanger>(l => l.animator = l.gameObject.Add<Animator>());
        GameObject cages = World.Make("Cages");
        for (int i = 0; i < 4; i++) World.Make("Cage" + i, cages.transform, new Vector3(10 + i, 5));
        // spawnPoints starts as four empty slots beside four Cage children; the position check
        // below relies on the mechanic filling those slots from the cages.
        TeleportationMechanic tele = cages.Add<TeleportationMechanic>(t => t.spawnPoints = new Transform[4]);
        GameObject torch = World.Make("TorchManager");
        World.Make("Light", World.Make("Torch", torch.transform).transform);
        torch.Add<TorchManager>();
        Engine.Step();

        Move.animator.Play("Teleport");
        tele.Teleportation();
        // The chosen index lies in 0–2, the body is moved to that spawn point, and the level
        // changer's Teleport bool is set.
        Assert.InRange(tele.index, 0, 2);
        Assert.Equal(tele.spawnPoints[tele.index].position, body.position);
        Assert.True(changer.animator.GetBool("Teleport"));
        // In the Teleport state the player is locked: 50 damage is ignored, and prone only zeroes
        // speed and disables combat, leaving PlayerMovement enabled.
        Stats.TakeDamage(50);
        ProneManager.instance.ApplyEffect(5);
        Assert.Equal((100, 0f, false, true), (Stats.currentHealth, Move.moveSpeedPlaceHolder, PlayerCombat.instance.enabled, Move.enabled));
        // After 0.6 s the state has exited into Walking: damage lands again (100 − 10 = 90) and
        // speed and combat are back, even though the prone of 5 had not run out.
        World.Seconds(0.6f);
        Stats.TakeDamage(10);
        Assert.Equal((90, Walk, true), (Stats.currentHealth, Move.moveSpeedPlaceHolder, PlayerCombat.instance.enabled));

        // MagicThrow zeroes speed and disables the TorchManager until the state exits, 0.6 s
        // later.
        Move.animator.Play("MagicThrow");
        Engine.Step(2);
        Assert.Equal((0f, false), (Move.moveSpeedPlaceHolder, TorchManager.instance.enabled));
        World.Seconds(0.6f);
        Assert.Equal((Walk, true), (Move.moveSpeedPlaceHolder, TorchManager.instance.enabled));
    }

    [Fact]
    public void J22_EnemyBreaksTheFirstBuiltStickWallThenRetargetsThePlayer()
    {
        World.New();
        Transform body = World.Level(at: new Vector3(-10, 0)).transform;
        // The first entry of stickWalls is a fallen wall whose Built child is inactive; the second
        // stands at (3, 0) with a player-layer collider carrying StickWallStats.
        GameObject down = World.Make("FallenWall");
        World.Make("Built", down.transform).SetActive(false);
        GameObject wall = World.Make("Wall", null, new Vector3(3, 0));
        GameObject built = World.Make("Built", wall.transform, new Vector3(3, 0));
        GameObject aim = World.Make("Aim", built.transform, new Vector3(3, 0));
        aim.layer = World.PlayerLayer;
        aim.Add<BoxCollider2D>();
        StickWallStats wallStats = aim.Add<StickWallStats>();
        Engine.Flush();
        StickWallArray.instance.stickWalls = new[] { down, wall };
        EnemyAI ai = World.Enemy<EnemyAI, EnemyStats>(new Vector3(6, 0)).GetComponentInChildren<EnemyAI>();
        World.Seconds(1.5f);
        // The enemy at (6, 0) skips the fallen wall and aims at the standing wall's Aim child
        // rather than at the player at (-10, 0).
        Assert.Same(aim.transform, ai.target);
        // Steps until Built is hidden, capped at 500 frames; the wall's health ends at −20 and the
        // player is untouched.
        for (int i = 0; i < 500 && built.activeSelf; i++) Engine.Step();
        Assert.False(built.activeSelf);
        Assert.Equal((-20, 100), (wallStats.currentHealth, Stats.currentHealth));
        // With no standing wall left, the target returns to the player's body.
        World.Seconds(1.5f);
        Assert.Same(body, ai.target);
    }
}
