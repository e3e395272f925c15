/*
 * While the walking state runs, resets the player's speed every frame from GameManager's base
 * speed. The player gets full speed when the animator's torchUsed flag is set, and base speed
 * divided by 1.5 when it is not.
 */
using UnityEngine;

public class WalkingSM : StateMachineBehaviour
{
    PlayerMovement playerMovement;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement = animator.GetComponent<PlayerMovement>();
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetBool("torchUsed") == false)
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed / 1.5f;

            return;
        }
        playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed;

    }
}
