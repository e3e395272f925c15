/*
 * Each frame sets the animator's isGrounded flag to whether this object's BoxCollider2D touches
 * any layer in groundLayer.
 */
using UnityEngine;

public class GroundTrigger : MonoBehaviour
{
    public Animator animator;
    public LayerMask groundLayer;

    void Start()
    {
        animator = GetComponent<Animator>();
    }
    void Update()
    {
        // The collider is looked up every frame, and one must be attached.
        if(GetComponent<BoxCollider2D>().IsTouchingLayers(groundLayer))
        {
            animator.SetBool("isGrounded", true);
        }
        else
        {
			animator.SetBool("isGrounded", false);
        }
    }
}
