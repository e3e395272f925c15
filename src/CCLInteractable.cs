/*
 * Interacting picks one of three dialogues from the game manager's hasFrogLegs and foundMiyazaki
 * flags and then destroys this object. Handing over frog legs uses them up, and the found branch
 * also activates the miyazaki object. Nothing happens when no GameManager exists.
 */
using UnityEngine;

public class CCLInteractable : InteractableObject
{
    [SerializeField] private DialogueScript hasFrogLegDialogue;
    [SerializeField] private DialogueScript hasNoFrogLegDialogue;
    [SerializeField] private DialogueScript foundMiyazaki;

    [SerializeField] private GameObject miyazaki;

    public override void Interact()
    {
        if(GameManager.instance != null)
        {
            // The first two branches apply only while foundMiyazaki is false, so once it is set
            // the third branch runs whatever the frog leg state.
            if(GameManager.instance.hasFrogLegs && !GameManager.instance.foundMiyazaki)
            {
                DialogueManager.instance.StartDialogue(ref hasFrogLegDialogue);
                GameManager.instance.hasFrogLegs = false;

                Destroy(gameObject);
            }
            else if(!GameManager.instance.hasFrogLegs && !GameManager.instance.foundMiyazaki)
            {
                DialogueManager.instance.StartDialogue(ref hasNoFrogLegDialogue);

                Destroy(gameObject);
            }
            else if(GameManager.instance.foundMiyazaki)
            {
                DialogueManager.instance.StartDialogue(ref foundMiyazaki);

                miyazaki.SetActive(true);

                Destroy(gameObject);
            }
        }
    }
}
