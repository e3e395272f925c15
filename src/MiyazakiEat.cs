/*
 * Eating state: the boss is held static, and the "Burrow" trigger fires once the bait no longer
 * exists.
 */
using UnityEngine;

public class MiyazakiEat : StateMachineBehaviour
{

    Rigidbody2D rb;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        rb = animator.GetComponent<Rigidbody2D>();

        // A static body is not moved by physics while the eat plays out.
        rb.bodyType = RigidbodyType2D.Static;
    }


    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if(Bait.instance == null)
        {
            // Set on every update while the bait is missing, until the animator leaves this state.
            animator.SetTrigger("Burrow");
        }
    }
}
