using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class YARStealthMechanic : MonoBehaviour
{
    [SerializeField] private float checkDistance;
    bool hasTorch;
    [SerializeField] private Animator animator;
    [SerializeField] private Light2D light;

    public static YARStealthMechanic instance;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        animator = GetComponent<Animator>();
        light = GetComponent<Light2D>();
        // The light's radius equals checkDistance, showing the area where the player must stand to
        // hide.
        light.pointLightOuterRadius = checkDistance;
    }
    private void Update()
    {
        if (PlayerMovement.instance != null)
        {
            if (Vector2.Distance(transform.position, PlayerMovement.instance.randy.position) <= checkDistance)
            {
                if (Input.GetKeyDown(KeyCode.I))
                {
                    // When the spot is not hiding anyone, this press hides the player through
                    // RogueVisible; otherwise RogueHiding brings them back.
                    if (!animator.GetBool("isHiding"))
                    {
                        if (PlayerMovement.instance.animator.GetBool("torchUsed"))
                        {
                            hasTorch = true;
                        }
                        else
                        {
                            hasTorch = false;
                        }
                        RogueVisible();
                    }
                    else if (animator.GetBool("isHiding"))
                    {
                        if (PlayerMovement.instance.animator.GetBool("torchUsed"))
                        {
                            hasTorch = true;
                        }
                        else
                        {
                            hasTorch = false;
                        }
                        RogueHiding();
                    }
                }
            }
        }
    }
    public virtual void RogueHiding()
    {
        animator.SetBool("isHiding", false);
        PlayerMovement.instance.isHiding = false;
        PlayerMovement.instance.randySprite.enabled = true;
        PlayerMovement.instance.animator.enabled = true;
        if (hasTorch)
        {
            TorchManager.instance.enabled = true;
            if (TorchManager.instance != null)
            {
                TorchManager.instance.torchIsUsed = true;
                TorchManager.instance.TorchEnabled();
            }
        }

        PlayerStats.instance.enabled = true;
        // Turning the collider, stats and combat back on undoes exactly what hiding switched off.
        PlayerMovement.instance.GetComponent<CapsuleCollider2D>().enabled = true;
        PlayerCombat.instance.enabled = true;
        PlayerMovement.instance.atkPoint.gameObject.SetActive(false);

    }
    public virtual void RogueVisible()
    {
        animator.SetBool("isHiding", true);
        PlayerMovement.instance.isHiding = true;
        PlayerMovement.instance.randySprite.enabled = false;
        if (hasTorch)
        {
            if (TorchManager.instance != null)
            {
                TorchManager.instance.torchIsUsed = false;
                TorchManager.instance.TorchDisabled();
            }
            TorchManager.instance.enabled = false;
        }
        // Disabled components get no Update calls, so while hidden the player's animator, stats
        // and combat sit idle and the capsule collider stops colliding.
        PlayerMovement.instance.animator.enabled = false;
        PlayerStats.instance.enabled = false;
        PlayerMovement.instance.GetComponent<CapsuleCollider2D>().enabled = false;
        PlayerCombat.instance.enabled = false;
        PlayerMovement.instance.atkPoint.gameObject.SetActive(false);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, checkDistance);
    }

}
