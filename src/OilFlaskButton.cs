/*
 * Item use that adds one torch durability, then runs the base use.
 */
using UnityEngine;

public class OilFlaskButton : SpawnItem
{
    public override void Use()
    {
        GameManager.instance.torchDurability += 1;
        base.Use();
    }

}
