/*
 * Animator state behaviour for the king's projectile state, and its entry hook does nothing.
 */
using UnityEngine;

public class KingProjectile : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
