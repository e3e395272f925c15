/*
 * Area unlock action that sets GameManager's destroyedNewArea1 flag when a GameManager exists.
 */
using UnityEngine;

public class PermanentArea1Unlock : PermanentAreaUnlock
{
    public override void Action()
    {
        if(GameManager.instance != null)
        {
            GameManager.instance.destroyedNewArea1 = true;
        }
    }
}
