/*
 * Starts the grand master dialogue in Start. Then, on the first frame the DialogueManager reports
 * zero sentences left, it starts the randy dialogue once.
 */
using UnityEngine;

public class GrandMasterDialogue : MonoBehaviour
{
   public DialogueScript dialogue;

   private bool randyDialogue;

   public DialogueScript randyDialogueScript;

   void Start()
   {
       if(DialogueManager.instance != null)
       {
           DialogueManager.instance.StartDialogue(ref dialogue);
       }
   }

   void Update()
   {
        // Unlike Start, this assumes DialogueManager.instance exists.
        if(!randyDialogue && DialogueManager.instance.sentenceCount == 0)
        {
            DialogueManager.instance.StartDialogue(ref randyDialogueScript);
            randyDialogue = true;
        }
   }
}
