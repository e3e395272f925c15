using UnityEngine;

/// <summary>
/// Item that, when used, raises the key count by one.
/// </summary>
public class Key : SpawnItem
{
    public override void Start()
    {
        base.Start();
    }

    public override void SpawnDroppedItem()
    {
        base.SpawnDroppedItem();
    }

    //Using the key raises the key count, so one more door can be opened.
    public override void Use()
    {
        base.Use();
        GameManager.instance.keyCount++;

        Debug.Log("1 door can be opened");
    }
}
