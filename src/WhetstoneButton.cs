/*
 * Usable item that, after the base use, raises the player's attack damage by 5 each time, with no
 * upper limit here.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhetstoneButton : SpawnItem
{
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

        PlayerCombat.instance.attackDamage += 5;
        Debug.Log("Player damage is " + PlayerCombat.instance.attackDamage + " damage");
    }
}
