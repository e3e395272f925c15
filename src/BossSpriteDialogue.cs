/*
 * An animation event on this sprite starts the flashback dialogue, but only when a DialogueManager
 * exists.
 */
using UnityEngine;

public class BossSpriteDialogue : MonoBehaviour
{
    public DialogueScript flashBackDialogue;

    void AnimationEvent()
    {
        if(DialogueManager.instance != null)
        {
            DialogueManager.instance.StartDialogue(ref flashBackDialogue);
        }
    }
}
