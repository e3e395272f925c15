/*
 * An item whose use, after the base SpawnItem behaviour, raises the player's maximum health by 5
 * and logs the new value.
 */
using UnityEngine;

public class MedkitButton : SpawnItem
{
    // Start is called before the first frame update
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

        PlayerStats.instance.maxHealth += 5;

        Debug.Log("Maxhealth is: " + PlayerStats.instance.maxHealth);
    }
}
