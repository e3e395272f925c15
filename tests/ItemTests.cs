/*
 * Tests inventory pickups, item use, crafting and the torch on the same scripted runtime as the
 * flow tests. Slots gives the player n inventory slots, Button builds an item-button prefab around
 * a chosen component, and Pickup puts an ItemPickup trigger on the player so the next frames
 * collect it into the first free slot. Crafting builds CraftingRecipes with its private labels and
 * buttons filled in, and TorchScene adds a torch hierarchy and two sticks for the torch tests.
 * Stat maps short names to player and manager values, so the effect theory can state each item's
 * change as a number.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ItemTests
{
    // Inventory slots as the scene holds them: UI objects with ItemSlotLogic and ButtonItemDestruction.
    static GameObject[] Slots(GameObject body, int n)
    {
        // Both arrays are replaced, so n fixes the slot count and isFull always has one entry per
        // slot.
        Inventory inv = body.GetComponent<Inventory>();
        inv.slots = new GameObject[n];
        inv.isFull = new bool[n];
        GameObject bar = World.Make("InventoryBar");
        for (int i = 0; i < n; i++)
        {
            inv.slots[i] = World.Make("Slot" + i, bar.transform);
            inv.slots[i].Add<ItemSlotLogic>();
            inv.slots[i].Add<ButtonItemDestruction>();
        }
        return inv.slots;
    }

    /// <summary>
    /// The prefab is named after the component type; set configures the component before the button
    /// is used.
    /// </summary>
    static GameObject Button(Type type, Action<Component> set = null) => World.Prefab(type.Name, b =>
    {
        b.Add<Image>();
        Component c = b.AddComponent(type);
        set?.Invoke(c);
    });

    /// <summary>
    /// Placed at the player's position with a trigger, so the pickup overlaps the player at once.
    /// </summary>
    static GameObject Pickup(GameObject button) =>
        World.Make("Pickup", null, PlayerMovement.instance.transform.position).Trigger().Add<ItemPickup>(p => p.itemButton = button).gameObject;

    // An inspector value of a [SerializeField] private field.

    static string Label(object o, string field) => ((TextMeshProUGUI)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o)).text;

    /// <summary>
    /// Every private TextMeshProUGUI field gets its own label object, so recipes can write counts
    /// without null fields.
    /// </summary>
    static CraftingRecipes Crafting()
    {
        CraftingRecipes c = World.Make("CraftingMenu").Add<CraftingRecipes>();
        foreach (FieldInfo f in typeof(CraftingRecipes).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(c, World.Make(f.Name, c.transform).Add<TextMeshProUGUI>());
        World.Set(c, "poisonBaitButton", Button(typeof(BaitButton)));
        // The torch button drops a TorchDrop prefab when dropped.
        World.Set(c, "torchButton", Button(typeof(TorchButton), b => ((SpawnItem)b).item = World.Prefab("TorchDrop")));
        World.Set(c, "smokeBombButton", Button(typeof(fakeItem)));
        c.quibbsJournalButton = Button(typeof(DialogueTriggerButton));
        return c;
    }

    [Fact]
    public void PickupsFillFreeSlotsInOrderAndUsedItemsFreeThem()
    {
        World.New();
        GameObject body = World.Level();
        GameObject[] slots = Slots(body, 2);
        GameObject key = Button(typeof(Key), k => ((SpawnItem)k).item = World.Prefab("KeyDrop", d => d.Add<PushBackEffect>()));
        GameObject third = null;
        // Three pickups for two slots: the third must stay in the world.
        for (int i = 0; i < 3; i++) third = Pickup(key);
        Input.Hold(KeyCode.A);
        Engine.Step();
        Input.Release(KeyCode.A);
        Engine.Step();
        Assert.Equal(new[] { true, true }, Inventory.instance.isFull);
        Assert.True(third != null); // a full inventory leaves the pickup in the world

        slots[0].GetComponentInChildren<SpawnItem>().SpawnDroppedItem(); // 2.5 units toward the facing (left)
        Engine.Step();
        Assert.Equal(body.transform.position.x - 2.5f, Object.FindObjectOfType<PushBackEffect>().transform.position.x, 3);

        slots[0].GetComponent<ItemSlotLogic>().SlotOnClickEvent();
        slots[1].GetComponent<ButtonItemDestruction>().EventThing();
        Assert.Equal(2, GameManager.instance.keyCount);
        // The slots are checked only after a 0.2 s wait.
        World.Seconds(0.2f);
        Assert.Equal(new[] { false, false }, Inventory.instance.isFull);
    }

    /// <summary>
    /// An unknown name throws, so a typo in the theory data fails instead of comparing zeros.
    /// </summary>
    static float Stat(string s) => s switch
    {
        "food" => PlayerStats.instance.currentFood,
        "foodMax" => PlayerStats.instance.foodBar.maxValue,
        "health" => PlayerStats.instance.currentHealth,
        "maxHealth" => PlayerStats.instance.maxHealth,
        "bleed" => BleedDamageManager.instance.bleedDamage,
        "score" => GameManager.instance.scoreCount,
        "keys" => GameManager.instance.keyCount,
        "bamboo" => GameManager.instance.bambooCount,
        "oil" => GameManager.instance.torchDurability,
        "speed" => GameManager.instance.moveSpeed,
        "roll" => PlayerMovement.instance.startRollWaitTime,
        "damage" => PlayerCombat.instance.attackDamage,
        "range" => PlayerCombat.instance.attackRange,
        "melee" => PlayerCombat.instance.startTime,
        "throw" => PlayerCombat.instance.startRangeTime,
        "knife" => PlayerCombat.instance.thrownWeaponSpeed,
        _ => throw new ArgumentException(s),
    };

    [Theory]
    [InlineData(typeof(AmbrosiaButton), "food", 5f, "bleed", -3f)]
    [InlineData(typeof(BobaButton), "food", 25f, "roll", -0.5f)]
    [InlineData(typeof(CookieButton), "food", 10f, "range", 0.25f)]
    [InlineData(typeof(TunaButton), "food", 15f, "melee", -0.5f)]
    [InlineData(typeof(WizPotionButton), "food", 10f, "knife", 5f)]
    [InlineData(typeof(SpawnHealthPotion), "food", 20f, "health", 50f)]
    [InlineData(typeof(LeatherButton), "maxHealth", 100f, "health", 150f)]
    [InlineData(typeof(MedkitButton), "maxHealth", 5f)]
    [InlineData(typeof(MysteryFruitItemPickUp), "foodMax", 10f)]
    [InlineData(typeof(BambooButton), "bamboo", 1f)]
    [InlineData(typeof(CoinButton), "score", 5f)]
    [InlineData(typeof(Key), "keys", 1f, "score")]
    [InlineData(typeof(OilFlaskButton), "oil", 1f)]
    [InlineData(typeof(SG_OrbButton), "speed", 2f)]
    [InlineData(typeof(ThrowKnifeSharpenerButton), "throw", -0.25f)]
    [InlineData(typeof(WhetstoneButton), "damage", 5f)]
    public void ItemUseAppliesItsEffect(Type type, string stat, float delta, string other = "keys", float otherDelta = 0)
    {
        World.New();
        GameObject body = World.Level();
        GameObject[] slots = Slots(body, 1);
        Pickup(Button(type));
        Engine.Step(2);
        // Halving food and health leaves room, so gains are not capped: the health potion takes
        // health from 50 to 100, and leather adds 100 maximum health and 150 health.
        PlayerStats.instance.LoseFood(50);
        PlayerStats.instance.currentHealth = 50;
        float before = Stat(stat), otherBefore = Stat(other);
        slots[0].GetComponent<ItemSlotLogic>().SlotOnClickEvent();
        Engine.Step();
        Assert.Equal(delta, Stat(stat) - before, 3);
        Assert.Equal(otherDelta, Stat(other) - otherBefore, 3);
    }

    [Theory]
    [InlineData(typeof(BobaButton))]
    [InlineData(typeof(CookieButton))]
    [InlineData(typeof(TunaButton))]
    [InlineData(typeof(ThrowKnifeSharpenerButton))]
    public void PowerUpAtItsCapLeavesTheChestPool(Type type)
    {
        World.New();
        GameObject body = World.Level();
        GameObject[] slots = Slots(body, 1);
        GameObject drop = World.Prefab("Drop"), other = World.Prefab("Other");
        World.Make("ChestManager").Add<ChestManager>(m => m.items.AddRange(new[] { drop, other }));
        Pickup(Button(type, b => ((SpawnItem)b).item = drop));
        Engine.Step(2);
        // Sets each stat to the value at which these power-ups are capped.
        PlayerMovement.instance.startRollWaitTime = 0.5f;
        PlayerCombat.instance.attackRange = 3f;
        PlayerCombat.instance.startTime = 1f;
        PlayerCombat.instance.startRangeTime = 2f;
        slots[0].GetComponent<ItemSlotLogic>().SlotOnClickEvent();
        // Using a capped power-up removes its drop from the chest pool and leaves the other item.
        Assert.Equal(new[] { other }, ChestManager.instance.items);
        // Range and throw time stay at 3 and 2, so the item did not move them past the cap.
        Assert.Equal((3f, 2f), (PlayerCombat.instance.attackRange, PlayerCombat.instance.startRangeTime));
    }

    [Fact]
    public void SpawningItemsPlaceBaitAPushAreaAndADialogue()
    {
        World.New();
        GameObject body = World.Level();
        GameObject[] slots = Slots(body, 4);
        Pickup(Button(typeof(BaitButton), b => World.Set(b, "bait", World.Prefab("Bait", p => p.Add<Bait>()))));
        Pickup(Button(typeof(fakeItem), b => World.Set(b, "pushBackAreaOfEffect", World.Prefab("Push", p => p.Add<PushBackEffect>()))));
        Pickup(Button(typeof(DialogueTriggerButton), b => ((DialogueTriggerButton)b).dialogue = new DialogueScript { name = "Note", sentences = new[] { "Hi" } }));
        Pickup(World.Prefab("HealthButton", b => b.Add<HealthButton>()));
        Engine.Step(2);
        // Each slot's destruction event runs before the health button is used directly.
        foreach (GameObject s in slots) s.GetComponent<ButtonItemDestruction>().EventThing();
        slots[3].GetComponentInChildren<HealthButton>().Use();
        Engine.Step();
        Assert.Equal(body.transform.position, Bait.instance.transform.position);
        Assert.True(GameManager.instance.baitPlaced && Object.FindObjectOfType<PushBackEffect>() != null);
        Assert.True(PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && GameManager.instance.DialogueDisplayed());
        World.Seconds(0.2f);
        Assert.Equal(new[] { false, false, false, false }, Inventory.instance.isFull);
    }

    [Fact]
    public void RecipesTurnIngredientsIntoItemsAndShowTheCounts()
    {
        World.New();
        GameObject body = World.Level();
        GameObject[] slots = Slots(body, 4);
        CraftingRecipes c = Crafting();
        Engine.Step();
        GameManager gm = GameManager.instance;
        (gm.baitCount, gm.animalEyeCount, gm.sulferCount, gm.potassiumNitrateCount, gm.bambooCount, gm.stickCount) = (1, 1, 1, 1, 4, 2);
        c.PoisonBaitRecipe();
        c.SmokeBombRecipe();
        c.QuibbJournalRecipe();
        Engine.Step();
        Assert.True(slots[0].GetComponentInChildren<BaitButton>() && slots[1].GetComponentInChildren<fakeItem>() && slots[2].GetComponentInChildren<DialogueTriggerButton>());
        // Three recipes fill only three slots, so the fourth stays free.
        Assert.False(Inventory.instance.isFull[3]);
        Assert.Equal((0, 0, 0, 0, 1, 1), (gm.baitCount, gm.animalEyeCount, gm.sulferCount, gm.potassiumNitrateCount, gm.bambooCount, gm.stickCount));
        Assert.False(gm.craftingMenuQuibbJournalButton.activeSelf);
        // Selection moves to the journal's slot.
        Assert.Equal(slots[2], EventSystem.current.currentSelectedGameObject);
        Assert.Equal(("1", "1", "0"), (Label(c, "bambooAmountGathered"), Label(c, "oilFlaskAmountGathered"), Label(c, "poisonBaitAmountGathered")));
    }

    [Fact]
    public void RecipeWithoutIngredientsOrRoomPlacesNothing()
    {
        World.New();
        GameObject body = World.Level();
        GameObject[] slots = Slots(body, 1);
        CraftingRecipes c = Crafting();
        World.Make("Light", World.Make("Torch", World.Make("TorchParent", body.transform).Add<TorchManager>().transform).transform);
        Engine.Step();
        // With no sticks, none of the three recipes places an item and the bamboo stays at 2.
        GameManager.instance.bambooCount = 2;
        GameManager.instance.stickCount = 0;
        c.PoisonBaitRecipe();
        c.SmokeBombRecipe();
        c.QuibbJournalRecipe();
        Engine.Step();
        Assert.Equal((0, false, 2), (slots[0].transform.childCount, Inventory.instance.isFull[0], GameManager.instance.bambooCount));

        // The only slot is taken by a key, so the later recipes have no room.
        Pickup(Button(typeof(Key)));
        Engine.Step(2);
        GameManager gm = GameManager.instance;
        (gm.baitCount, gm.animalEyeCount, gm.sulferCount, gm.potassiumNitrateCount, gm.bambooCount, gm.stickCount, gm.torchDurability) = (1, 1, 1, 1, 3, 1, 1);
        c.PoisonBaitRecipe();
        c.TorchRecipe();
        c.SmokeBombRecipe();
        c.QuibbJournalRecipe();
        Engine.Step();
        Assert.Equal(1, slots[0].transform.childCount);
        // a full inventory keeps every ingredient
        Assert.Equal((1, 1, 1, 1, 3, 1, 1), (gm.baitCount, gm.animalEyeCount, gm.sulferCount, gm.potassiumNitrateCount, gm.bambooCount, gm.stickCount, gm.torchDurability));
    }

    static GameObject TorchScene(out GameObject[] slots, out CraftingRecipes crafting)
    {
        World.New();
        GameObject body = World.Level();
        slots = Slots(body, 2);
        GameObject tm = World.Make("TorchParent", body.transform);
        tm.Add<TorchManager>();
        World.Make("Light", World.Make("Torch", tm.transform).transform);
        crafting = Crafting();
        Engine.Step();
        GameManager.instance.stickCount = 2;
        return body;
    }

    [Fact]
    public void CraftedTorchLightsShowsSpeedsUpAndGoesOutInTheCave()
    {
        GameObject body = TorchScene(out GameObject[] slots, out CraftingRecipes crafting);
        var c = new RuntimeAnimatorController();
        // Hurt and Teleport are reached from any state on triggers of the same name.
        c.AddState("Idle", 1f);
        AnimatorState hurt = c.AddState("Hurt", 1f), tele = c.AddState("Teleport", 1f);
        c.AddTransition(null, hurt).When("Hurt");
        c.AddTransition(null, tele).When("Teleport");
        GameObject graphic = World.Make("TorchGraphic", body.transform);
        Animator ga = graphic.Add<Animator>(a => a.runtimeAnimatorController = c);
        graphic.Add<TorchGraphicState>();
        crafting.TorchRecipe();
        Engine.Step();
        // Crafting uses one of the two sticks and leaves durability at 0.
        Assert.Equal((0, 1), (GameManager.instance.torchDurability, GameManager.instance.stickCount));
        slots[0].GetComponent<ItemSlotLogic>().SlotOnClickEvent();
        Engine.Step(2);
        // Lighting the torch counts one use and sets the stored move speed to 4.
        Assert.Equal((1, 4f), (GameManager.instance.torchUseCount, PlayerMovement.instance.moveSpeedPlaceHolder));
        Assert.True(TorchManager.instance.torchIsUsed && TorchManager.instance.transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy);

        PlayerStats.instance.TakeDamage(1);
        graphic.SendMessage("TorchState");
        Engine.Step();
        // The torch graphic shows Hurt after damage and Teleport after the animation event.
        Assert.True(ga.GetCurrentAnimatorStateInfo(0).IsName("Hurt"));
        graphic.SendMessage("AnimationEvent");
        graphic.SendMessage("TorchState");
        Engine.Step();
        Assert.True(ga.GetCurrentAnimatorStateInfo(0).IsName("Teleport"));

        World.Make("Cave").Add<TorchHandlerHermCave>();
        World.Seconds(0.5f);
        Assert.True(GameManager.instance.hasTorch);
        Assert.False(TorchManager.instance.transform.GetChild(0).gameObject.activeSelf);
        // In the cave the torch is put out and the speed is divided by 1.5: 4 / 1.5 ≈ 2.667.
        Assert.Equal(4f / 1.5f, PlayerMovement.instance.moveSpeedPlaceHolder, 3);
    }

    [Fact]
    public void TorchOutOfUsesAsksToLightAndDropPutsItOut()
    {
        TorchScene(out GameObject[] slots, out CraftingRecipes crafting);
        crafting.TorchRecipe();
        // The second recipe places nothing while a torch is already held.
        crafting.TorchRecipe(); // one torch at a time
        Engine.Step();
        Assert.Equal(new[] { true, false }, Inventory.instance.isFull);
        TorchButton torch = slots[0].GetComponentInChildren<TorchButton>();
        torch.Use();
        // Dropping a torch that is in use puts it out and unequips it.
        torch.SpawnDroppedItem();
        Engine.Step();
        Assert.False(PlayerMovement.instance.animator.GetBool("torchUsed") || torch.torchEquipped);
        World.Seconds(0.2f);

        GameManager.instance.torchDurability = 1; // an oil flask
        crafting.TorchRecipe();
        Engine.Step();
        slots[0].GetComponent<ItemSlotLogic>().SlotOnClickEvent(); // use count 1 > durability 0
        World.Seconds(0.2f);
        // With no uses left, the torch stays in its slot and the lighting animation is requested.
        Assert.True(PlayerMovement.instance.animator.GetBool("isLightingTorch") && Inventory.instance.isFull[0]);
    }
}
