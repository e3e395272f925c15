/*
 * While the player's hurt animator state plays, it holds movement speed at zero every frame. On
 * exit it restores GameManager.moveSpeed, or that speed divided by 1.5 when torchUsed is false.
 */
using UnityEngine;

public class HurtSM : StateMachineBehaviour
{
    PlayerMovement playerMovement;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement = animator.GetComponent<PlayerMovement>();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement.moveSpeedPlaceHolder = 0;
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if(animator.GetBool("torchUsed") == false)
        { 
            // With the default moveSpeed of 4, this gives about 2.67.
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed /1.5f;

        }
        else
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed;
        } 
        
    }
}
