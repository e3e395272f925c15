using UnityEngine;

public class ItemSlotLogic : MonoBehaviour
{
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
