/*
 * Exhaustion state: the ninja becomes vulnerable and its body is pinned static. On exit the body
 * is made dynamic again.
 */
using UnityEngine;

public class Ninja_Exhaustion : StateMachineBehaviour
{
    [SerializeField]
    private BossStats bossStats;

    [SerializeField]
    private Rigidbody2D rb;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        bossStats = animator.GetComponent<BossStats>();
        
        // Vulnerability is not restored when this state exits.
        bossStats.isInvulnerable = false;

        rb = animator.GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Static;
        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Lets the walk and dash states move the body again.
        rb.bodyType = RigidbodyType2D.Dynamic;
    }
}
