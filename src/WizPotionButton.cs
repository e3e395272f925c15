/*
 * Usable item that feeds the player 10 by default and raises the thrown weapon speed by 5 per use,
 * with no cap here.
 */
using UnityEngine;
using UnityEngine.UI;

public class WizPotionButton : SpawnItem
{
    [SerializeField]
    private int foodValue = 10;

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

        PlayerCombat.instance.thrownWeaponSpeed += 5;
        Debug.Log("Thrown WeaponSpeed is: " + PlayerCombat.instance.thrownWeaponSpeed);
    }
}
