/*
 * An item whose use adds 2 to GameManager.instance.moveSpeed and logs the value before running the
 * base SpawnItem use.
 */
using UnityEngine;

public class SG_OrbButton : SpawnItem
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
        GameManager.instance.moveSpeed += 2;

        Debug.Log("Player moves at a " + GameManager.instance.moveSpeed + " speed");

        base.Use();
    }
}
