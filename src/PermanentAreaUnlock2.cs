/*
 * Area unlock action that sets GameManager's destroyedNewArea2 flag when a GameManager exists.
 */
using UnityEngine;

public class PermanentAreaUnlock2 : PermanentAreaUnlock
{
    public override void Action()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.destroyedNewArea2 = true;
        }
    }
}
