/*
 * Area unlock action that sets GameManager's destroyedTutorialArea flag when a GameManager exists.
 */
using UnityEngine;

public class PermanentAreaUnlockTutorial : PermanentAreaUnlock
{
    public override void Action()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.destroyedTutorialArea = true;
        }
    }
}
