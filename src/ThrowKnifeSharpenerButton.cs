/*
 * Power-up that shortens the player's throw cooldown by 0.25 s per use, down to a 2 s floor. Once
 * the floor is reached, it takes itself out of the chest pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThrowKnifeSharpenerButton : SpawnItem
{
    float minTime = 2f;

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

        // For example, 2.5 becomes 2.25 and then 2.0. The next use finds 2.0 not above the floor,
        // sets it to 2 and removes this item from ChestManager's list.
        if (PlayerCombat.instance.startRangeTime > minTime)
        {
            PlayerCombat.instance.startRangeTime -= 0.25f;
            PlayerCombat.instance.throwSliderUI.maxValue = PlayerCombat.instance.startRangeTime;
            Debug.Log("Throwable frequency is: " + PlayerCombat.instance.startRangeTime);
        }
        else
        {
            PlayerCombat.instance.startRangeTime = minTime;


            //Remove the power up in chest manager's list
            if (ChestManager.instance.items.Count > 0)
            {
                // The item prefab reference is removed from the list, so later chests no longer
                // offer this power-up.
                ChestManager.instance.items.Remove(this.item);
                Debug.Log("Power up is no longer valid");
            }

        }
    }
}
