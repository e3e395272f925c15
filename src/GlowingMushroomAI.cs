/*
 * Sets the animator's hiding state while the player is within hideRadius, and sizes an optional 2D
 * light's outer radius to that same distance so the glow matches the zone.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class GlowingMushroomAI : MonoBehaviour
{
    public float hideRadius;
    Animator animator;

    public Light2D light;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();

        if (light != null)
        {
            light.pointLightOuterRadius = hideRadius;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Distance runs from the player's rigidbody to this transform, and exactly hideRadius
        // counts as inside. With no player instance, the state is left unchanged.
        if(PlayerMovement.instance != null)
        {
            if (Vector2.Distance(PlayerMovement.instance.rb.position, this.transform.position) <= hideRadius)
            {
                animator.SetBool("isHiding", true);
            }
            else if(Vector2.Distance(PlayerMovement.instance.rb.position, this.transform.position) > this.hideRadius)
            {
                animator.SetBool("isHiding", false);
            }
        }       
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, hideRadius);
    }
}
