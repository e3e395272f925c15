/*
 * Copies the game manager's ingredient counters into the crafting menu labels every frame and
 * offers four recipe methods that turn ingredients into item buttons. Each recipe checks its
 * counters and scans the player inventory's isFull flags for the first free slot. It then places
 * the item button under that slot, marks the slot full and decrements the counters. When every
 * slot is full, nothing is made and nothing is spent. All counters live on GameManager and slots
 * on Inventory, so Start must have run before Update or any recipe call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class CraftingRecipes : MonoBehaviour
{
    GameManager gameManager;
    /// <summary>
    /// Start replaces this with the Inventory on the object tagged Player, so any value set in the
    /// Inspector is not kept.
    /// </summary>
    [SerializeField] private Inventory inventory;
    [SerializeField] private GameObject poisonBaitButton;
    [SerializeField] private TextMeshProUGUI poisonBaitAmountGathered;
    [SerializeField] private TextMeshProUGUI animalEyeAmountGathered;

    [Space]
    [SerializeField] private GameObject torchButton;
    [SerializeField] private TextMeshProUGUI stickAmountGathered;
    /// <summary>
    /// Update fills this label from torchDurability, the same counter TorchRecipe spends.
    /// </summary>
    [SerializeField] private TextMeshProUGUI oilFlaskAmountGathered;

    [Space]
    [SerializeField] private GameObject smokeBombButton;
    [SerializeField] private TextMeshProUGUI potassiumNitrateAmountGathered;
    [SerializeField] private TextMeshProUGUI sulfurAmountGathered;

    [Space]
    public GameObject quibbsJournalButton;
    [SerializeField] private TextMeshProUGUI bambooAmountGathered;
    /// <summary>
    /// A second label for stickCount, so the stick total shows beside both the torch and the
    /// journal recipes.
    /// </summary>
    [SerializeField] private TextMeshProUGUI journal_stickAmountGathered;
    void Start()
    {
        gameManager = GameManager.instance;
        inventory = GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>();
    }


    /// <summary>
    /// Rewriting every label each frame keeps the counts current after a craft or a pickup with no
    /// event wiring.
    /// </summary>
    void Update()
    {
        poisonBaitAmountGathered.text = gameManager.baitCount.ToString();
        animalEyeAmountGathered.text = gameManager.animalEyeCount.ToString();
        oilFlaskAmountGathered.text = gameManager.torchDurability.ToString();
        stickAmountGathered.text = gameManager.stickCount.ToString();

        potassiumNitrateAmountGathered.text = gameManager.potassiumNitrateCount.ToString();
        sulfurAmountGathered.text = gameManager.sulferCount.ToString();

        bambooAmountGathered.text = gameManager.bambooCount.ToString();
        journal_stickAmountGathered.text = gameManager.stickCount.ToString();
    }

    //Methods to create item //filling slot and spawning the item it the hierarchy
    public void PoisonBaitRecipe()
    {
        // Needs at least one bait and one animal eye, and each craft spends one of each.
        if(gameManager.baitCount > 0 && gameManager.animalEyeCount > 0)
        {
            Debug.Log("Item was created");
            // Takes the first free slot in order; a full inventory places nothing and keeps the
            // ingredients.
            for (int i = 0; i < inventory.slots.Length; i++)
            {
                if (inventory.isFull[i] == false)
                {
                    //There are still spots opened in the inventory
                    inventory.isFull[i] = true;
                    // Passing false for worldPositionStays puts the button at the slot's local
                    // origin instead of keeping the prefab's world position.
                    Instantiate(poisonBaitButton, inventory.slots[i].transform, false);

                    //Subtracting "ingredients" from the inventory
                    gameManager.baitCount--;
                    gameManager.animalEyeCount--;
                    break;
                }
            }
        }   //recipe
        else
        {
            Debug.Log("Components not present");
        }
    }

    public void TorchRecipe()
    {
        // Besides a stick and a torchDurability point, a torch is made only while
        // TorchButton.instance is null and TorchManager reports the torch unused, so
        // TorchManager.instance must exist here. With 2 sticks and 1 durability, one craft leaves
        // 1 and 0, and the next attempt is refused.
        if(gameManager.stickCount > 0
        && gameManager.torchDurability > 0
        && TorchButton.instance == null
        && TorchManager.instance.torchIsUsed == false)
        {
            Debug.Log("Torch was created");
            for (int i = 0; i < inventory.slots.Length; i++)
            {
                if (inventory.isFull[i] == false)
                {
                    //There are still spots opened in the inventory
                    inventory.isFull[i] = true;
                    Instantiate(torchButton, inventory.slots[i].transform, false);

                    //Subtracting "ingredients" from the inventory
                    gameManager.stickCount--;
                    gameManager.torchDurability--;
                    break;
                }
            }
        }   //recipe
        else
        {
            Debug.Log("Torch not made");
        }
    }
    public void SmokeBombRecipe()
    {
        // Spends one sulfur and one potassium nitrate per bomb.
        if(gameManager.sulferCount > 0 && gameManager.potassiumNitrateCount > 0)
        {
            Debug.Log("Item was created");
            for (int i = 0; i < inventory.slots.Length; i++)
            {
                if (inventory.isFull[i] == false)
                {
                    //There are still spots opened in the inventory
                    inventory.isFull[i] = true;
                    Instantiate(smokeBombButton, inventory.slots[i].transform, false);

                    //Subtracting "ingredients" from the inventory
                    gameManager.sulferCount--;
                    gameManager.potassiumNitrateCount--;
                    break;
                }
            }
        }   //recipe
        else
        {
            Debug.Log("Components not present for: " + smokeBombButton.name);
        }
    }
   public void QuibbJournalRecipe()
    {
        // The journal costs three bamboo and one stick. With 4 bamboo and 1 stick, one craft
        // leaves 1 and 0, and a second craft is refused.
        if(gameManager.bambooCount >= 3 && gameManager.stickCount > 0)
        {
            Debug.Log("Item was created");
            for (int i = 0; i < inventory.slots.Length; i++)
            {
                if (inventory.isFull[i] == false)
                {
                    //There are still spots opened in the inventory
                    inventory.isFull[i] = true;

                    Instantiate(quibbsJournalButton, inventory.slots[i].transform, false);

                    // Hides the crafting menu's journal button once the journal is made, then
                    // gives UI selection to the filled slot so focus moves off the button that was
                    // just hidden.
                    gameManager.craftingMenuQuibbJournalButton.SetActive(false);

                    EventSystem.current.SetSelectedGameObject(inventory.slots[i].gameObject);

                    //Subtracting "ingredients" from the inventory
                    gameManager.bambooCount-= 3; 
                    gameManager.stickCount--;
                    break;
                }
           }
        }   //recipe
        else
        {
            Debug.Log("Components not present for: " + quibbsJournalButton.name);
        }
    }
}
