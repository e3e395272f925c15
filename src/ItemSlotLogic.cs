using UnityEngine;

public class ItemSlotLogic : MonoBehaviour
{
    /// <summary>
    /// Frees this slot's flag in the inventory once its item is gone.
    /// </summary>
    void Update()
    {
        if (transform.childCount == 0 && Inventory.instance != null)
        {
            int i = System.Array.IndexOf(Inventory.instance.slots, gameObject);
            if (i >= 0)
            {
                Inventory.instance.isFull[i] = false;
            }
        }
    }

    /// <summary>
    /// Uses the item in the slot's first child; an empty slot with no SpawnItem does nothing,
    /// though a slot with no child at all fails.
    /// </summary>
    public void SlotOnClickEvent()
    {
        SpawnItem spawnItem = transform.GetChild(0).gameObject.GetComponent<SpawnItem>();
        if(spawnItem != null)
        {
            spawnItem.Use();
        }

    }
}
