using UnityEngine;

public class InteractableObject : MonoBehaviour
{

    public bool hasInteracted;
    public float interactionRadius = 3f;
    public UnityEngine.Experimental.Rendering.Universal.Light2D light;
    public static InteractableObject instance;

        /// <summary>
        /// Each Awake overwrites the static field, so it points at whichever object woke last.
        /// </summary>
        public void Awake()
    {
        instance = this;
    }
    
    public virtual void Start()
    {
        // The light's radius matches interactionRadius, so its glow marks the interaction reach.
        if (light != null)
        {
            light.pointLightOuterRadius = interactionRadius;
        }
        
    }

    public virtual void Update()
    {
        
        if (PlayerMovement.instance != null)
        {
            if (Vector2.Distance(transform.position, PlayerMovement.instance.rb.position) <= interactionRadius)
            {
                if (Input.GetKeyDown(KeyCode.I) && hasInteracted == false)
                {
                    Interact();
                }
            }
        }
    }

    public virtual void Interact()
    {
        Debug.Log("Player interacted with object");
        hasInteracted = true;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, interactionRadius);
    }
}
