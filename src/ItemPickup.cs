using UnityEngine;

/// <summary>
/// Pickup that puts an item button into the first empty inventory slot when the player touches it.
/// </summary>
public class ItemPickup : MonoBehaviour
{ 

    private Inventory inventory;
    public GameObject itemButton;
    public GameObject removeButton;

    // Start is called before the first frame update
    void Start()
    {
        inventory = Inventory.instance;
    }

    //Pickup method, checks if there is a player and an inventory, if so checks all the slots, and add a slot as a next empty inventory, this instantiates a item button and the pickup object is destroyed.
    private void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if(hitInfo.GetComponent<PlayerMovement>() != null)
        {
            // The inventory is read once in Start, so the pickup does nothing if no inventory
            // existed then.
            if (inventory != null)
            {
                for(int i = 0; i < inventory.slots.Length; i++)
                {
                    // Only the first free slot is filled; with every slot full the pickup stays in
                    // the world.
                    if (inventory.isFull[i] == false)
                    {
                        inventory.isFull[i] = true;
                        // The button is parented to the slot without keeping world position, so it
                        // takes the slot's layout.
                        Instantiate(itemButton, inventory.slots[i].transform, false);
                        Destroy(gameObject);
                        break;
                   }
                }
            }
        }
    }
}
