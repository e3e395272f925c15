/*
 * Idle state: the boss is held static, and the "Walk" trigger fires once the bait comes within
 * atkRange.
 */
using UnityEngine;

public class MiyazakiIdle : StateMachineBehaviour
{

    Rigidbody2D rb;

    [SerializeField]
    private float atkRange;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        rb = animator.GetComponent<Rigidbody2D>();

       rb.bodyType = RigidbodyType2D.Static;
    }


    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Bait.instance != null)
        {
            //Checks distance between the bait and boss
            if (Vector2.Distance(rb.position, Bait.instance.transform.position) < atkRange)
            {
                animator.SetTrigger("Walk");
            }
        }
        
    }
}
