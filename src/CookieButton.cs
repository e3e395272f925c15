/*
 * Makes a food item that feeds the player foodValue and widens the player's attack range by 0.25
 * per use while it is under maxRange. Once the range is at or past 3, using it removes this item
 * from the chest manager's list instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class CookieButton : SpawnItem
{
    [SerializeField]
    private int foodValue = 10;

    float maxRange = 3f;

    public override void Start()
    {
        base.Start();
    }

    public override void SpawnDroppedItem()
    {
        base.SpawnDroppedItem();
    }

    public override void Use()
    {
        base.Use();

        PlayerStats.instance.Eat(foodValue);

        // Range 2.9 becomes 3.15 and passes the cap, so the next use takes the removal branch.
        if (PlayerCombat.instance.attackRange < maxRange)
        {
            PlayerCombat.instance.attackRange += 0.25f;

            Debug.Log("Attack range is: " + PlayerCombat.instance.attackRange);
        }
        else
        {
            // Removal is skipped when the chest manager's list is empty.
            if(ChestManager.instance.items.Count != 0)
            {
                ChestManager.instance.items.Remove(item);

                Debug.Log("Power up is no longer valid");
            }
        }
    }
}
