/*
 * Using this item runs the base use, then adds one to the game manager's bamboo count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BambooButton : SpawnItem
{
    public override void Use()
    {
        base.Use();
        GameManager.instance.bambooCount += 1;
        Debug.Log("Bamboo count is: " + GameManager.instance.bambooCount);
    }
}
