using UnityEngine;

public class DoorInteractable : InteractableObject
{
    Animator animator;
    public AudioSource audio;

    public static DoorInteractable instance;

    private void Awake()
    {
        instance = this;
    }

    public override void Start()
    {
        base.Start();
        animator = GetComponent<Animator>();
    }

    public override void Update()
    {
        if (PlayerMovement.instance != null && Input.GetKeyDown(KeyCode.I))
        {
            if (Vector2.Distance(transform.position, PlayerMovement.instance.transform.position) <= interactionRadius && this != null && GameManager.instance != null)
            {
                // hasKey alone gates opening; keyCount is only decremented afterward, not checked
                // here.
                if (!hasInteracted && GameManager.instance.hasKey)
                {
                    Interact();
                    GameManager.instance.keyCount -= 1;
                }
            }
        }
    }

    public override void Interact()
    {
        base.Interact();

        animator.SetTrigger("OpenDoor");
        audio.Play();

        Debug.Log("Door is open");

    }

    void AnimationEvent()
    {
        // The door object is removed only when this event runs, not when it opens.
        Destroy(gameObject);
    }
}
