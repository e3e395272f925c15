using UnityEngine;

public class StatueNewArea : InteractableObject
{
    private Animator animator;
    public DialogueScript missingGem;

    public int levelToLoad;

    public override void Start()
    {
        base.Start();
        animator = GetComponent<Animator>();
    }

    public override void Update()
    {
        if (GameManager.instance != null)
        {
            // Once GameManager records the statue as destroyed, the statue is removed on its next
            // Update.
            if (GameManager.instance.destroyedStatue)
            {
                Destroy(gameObject);
            }
        }

        if (PlayerMovement.instance != null)
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                if (Vector2.Distance(transform.position, PlayerMovement.instance.rb.position) <= interactionRadius)
                {
                    if (this != null)
                    {
                        if (GameManager.instance != null)
                        {
                            // If the player has the gem but hasInteracted is already set, the
                            // press does nothing.
                            if (!hasInteracted && GameManager.instance.hasHermGem)
                            {
                                Interact();
                            }
                            else if (!GameManager.instance.hasHermGem)
                            {
                                DialogueManager.instance.StartDialogue(ref missingGem);
                            }
                        }
                    }
                }
            }
        }
    }
    public override void Interact()
    {
        base.Interact();
        animator.SetTrigger("DestroyItem");
        Debug.Log("New Area opened");
        GameManager.instance.hasHermGem = false;
    }


    private void AnimationEvent()
    {
        LevelChanger.instance.FadeToLevel(levelToLoad);
        LevelChanger.instance.statueFlashBack = true;
        Destroy(gameObject);
    }

}
