/*
 * Item use that runs the base use, then raises the food bar maximum by maxFoodAmount.
 */
using UnityEngine;

public class MysteryFruitItemPickUp : SpawnItem
{
    public int maxFoodAmount = 10;
    public override void Use()
    {
        
        base.Use();
        PlayerStats.instance.foodBarMaxValue += maxFoodAmount;

    }
}
