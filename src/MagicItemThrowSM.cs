/*
 * During the player's magic throw animator state, holds movement speed at zero and keeps
 * TorchManager disabled. On exit it re-enables TorchManager and restores speed to moveSpeed, or
 * moveSpeed divided by 1.5 when torchUsed is false.
 */
using UnityEngine;

public class MagicItemThrowSM : StateMachineBehaviour
{
    PlayerMovement playerMovement;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement = animator.GetComponent<PlayerMovement>();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement.moveSpeedPlaceHolder = 0;
        // TorchManager is disabled on every update rather than once on enter, so anything that
        // re-enables it mid-throw is undone the next frame.
        TorchManager.instance.enabled = false;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TorchManager.instance.enabled = true;
        if (animator.GetBool("torchUsed") == false)
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed / 1.5f;

        }
        else
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed;
        }

    }
}
