/*
 * Using this item spawns a push-back area at the player before the base item use runs.
 */
using UnityEngine;

public class fakeItem : SpawnItem
{
    [SerializeField] private GameObject pushBackAreaOfEffect;
    public override void Use()
    {
        Instantiate(pushBackAreaOfEffect, player.position, Quaternion.identity);

        base.Use();
    }
}
