/*
 * Sets GameManager's destroyedTutorialArea flag from its AnimationEvent method when a GameManager
 * exists.
 */
using UnityEngine;

public class PermanentTutorialUnlockBool: MonoBehaviour
{
 
    private void AnimationEvent()
    {
        if(GameManager.instance != null)
        {
            GameManager.instance.destroyedTutorialArea = true;
        }
    }
}
