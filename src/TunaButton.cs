/*
 * Food item that feeds the player and shortens the melee cooldown by 0.5 s per use, down to a 1 s
 * floor. Once the floor is reached, it leaves the chest pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TunaButton : SpawnItem
{
    float minTime = 1f;

    [SerializeField]
    private int foodValue = 15;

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

        // For example, 2.0 becomes 1.5 and then 1.0. The next use pins both the cooldown and the
        // melee slider's max to 1 and removes this item from ChestManager's list. A start of 1.2
        // would drop to 0.7 first, and only the following use sets it back to 1.
        if (PlayerCombat.instance.startTime > minTime)
        {
            PlayerCombat.instance.startTime -= 0.5f;
            PlayerCombat.instance.meleeSliderUI.maxValue = PlayerCombat.instance.startTime;
            Debug.Log("melee attack frequency is: " + PlayerCombat.instance.startTime);
        }
        else
        {
            PlayerCombat.instance.startTime = minTime;
            PlayerCombat.instance.meleeSliderUI.maxValue = minTime;

            //Remove the power up in chest manager's list
            if (ChestManager.instance.items.Count > 0)
            {
                ChestManager.instance.items.Remove(this.item);
                Debug.Log("Power up is no longer valid");
            }

        }
    }
}
