/*
 * Using this item runs the base use and adds 5 to the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinButton : SpawnItem
{
    public override void Use()
    {
        base.Use();
        GameManager.instance.scoreCount += 5;
    }
}
