/*
 * Usable item that opens its dialogue when used. It prefers the persistent DialogueManager and
 * falls back to EndDialogueManager. It then raises the player's DialogueDisplayed animator flag
 * and runs the base use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DialogueTriggerButton : SpawnItem
{
    public DialogueScript dialogue;
    DialogueManager dialogueManager;
    public GameObject continueButton;

    public override void Start()
    {
        base.Start();
        dialogueManager = DialogueManager.instance;
        // Uses the same child path as DialogueManager to reach its continue button.
        if (dialogueManager != null)
            continueButton = DialogueManager.instance.gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).gameObject;
    }

    public override void SpawnDroppedItem()
    {
        base.SpawnDroppedItem();
    }

    public override void Use()
    {
        // The manager was cached in Start, so if none existed at that point the end dialogue
        // manager is used instead.
        if (dialogueManager != null)
        {
            DialogueManager.instance.StartDialogue(ref dialogue);
            EventSystem.current.SetSelectedGameObject(continueButton);
        }
        else if(EndDialogueManager.instance != null)
        {
            EndDialogueManager.instance.StartDialogue(dialogue);
        }
        
        // Set whether or not either manager exists, which requires PlayerMovement.instance;
        // DialogueManager.EndDialogue clears it again.
        PlayerMovement.instance.animator.SetBool("DialogueDisplayed", true);
        base.Use();
    }

}
