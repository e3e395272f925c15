/*
 * An inventory item whose use runs the base SpawnItem behaviour and then drops a bait prefab at
 * the position of the player's randy transform.
 */
using UnityEngine;

public class BaitButton : SpawnItem
{
    [SerializeField] private GameObject bait;
    public override void Start()
    {
        base.Start();
    }
    public override void Use()
    {
        base.Use();

        Instantiate(bait, PlayerMovement.instance.randy.position, Quaternion.identity);
    }
}
