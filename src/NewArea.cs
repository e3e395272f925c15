using UnityEngine;

public class NewArea : InteractableObject
{
    
    Animator animator;
    public DialogueScript dialogue;
    public PermanentAreaUnlock permArea;

    public override void Start()
    {
        base.Start();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    public override void Update()
    {
        // This override does not call base.Update, so the fruit check below is the only way
        // Interact runs.
        if (PlayerMovement.instance != null)
        {
            if (Input.GetKeyDown(KeyCode.I) && Vector2.Distance(transform.position, PlayerMovement.instance.rb.position) <= interactionRadius && this != null && GameManager.instance != null)
            {
                if (hasInteracted == false && GameManager.instance.hasFruitThing == true)
                {
                    Interact();
                }
                else if (GameManager.instance.hasFruitThing == false && GameManager.instance.DialogueDisplayed() == false)
                {
                    DialogueManager.instance.StartDialogue(ref dialogue);
                }

            }
        }
        
    }

    public override void Interact()
    {
        base.Interact();
        animator.SetTrigger("DestroyItem");
        Debug.Log("New Area opened");
        permArea.Action();
        GameManager.instance.hasFruitThing = false;
    }

    void AnimationEvent()
    {
        Destroy(gameObject);
    }
}
