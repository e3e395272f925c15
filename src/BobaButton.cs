/*
 * Eating boba restores foodValue food and cuts the player's roll wait time by 0.5 seconds, keeping
 * the roll slider's maximum in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BobaButton : SpawnItem
{
    private float minTime = 0.5f;
    [SerializeField]
    private int foodValue = 25;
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
        //call player stat food method
        PlayerStats.instance.Eat(foodValue);

        //reduces roll wait time until it reaches cap
        if (PlayerMovement.instance.startRollWaitTime > minTime)
        {
            PlayerMovement.instance.startRollWaitTime -=0.5f;                     
            PlayerMovement.instance.rollSliderUI.maxValue = PlayerMovement.instance.startRollWaitTime;
            Debug.Log("Roll wait time is: " + PlayerMovement.instance.startRollWaitTime);
        }
        else if (ChestManager.instance.items.Count != 0)
        {
            ChestManager.instance.items.Remove(item);
            Debug.Log("Power up is no longer valid");
        }
    }

 


}
