/*
 * Animator state behaviour for the frog's jump. On entry it reads the jump range from the frog's
 * FlipGraphic_Enemy and resets a timer. While the timer is above zero, each update pushes the body
 * away from a player within that range.
 */
using UnityEngine;

public class FrogJump : StateMachineBehaviour
{
    Rigidbody2D rb;
    public float jumpFrequencyTimeHolder;
	float startJumpTime;

    public float jumpForceX;
    public float jumpForceY;

    public float jumpbackRange;
   override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        rb = animator.GetComponent<Rigidbody2D>();
		// Forces are applied only while this countdown is above zero, so a value of 0.5 gives
		// about half a second of pushes.
		startJumpTime = jumpFrequencyTimeHolder;
        // Overwrites whatever jumpbackRange was set to in the Inspector.
        jumpbackRange = rb.GetComponent<FlipGraphic_Enemy>().jumpRange;
   }

   override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        if(startJumpTime <= 0)
        {
            return;
        }

        if(PlayerMovement.instance != null)
        {
            float dist = Vector2.Distance(rb.position, PlayerMovement.instance.transform.position);

            if(dist < jumpbackRange)
            {
                // The horizontal push of jumpForceX points away from the player.
                rb.AddForce(new Vector2(Mathf.Sign(rb.position.x - PlayerMovement.instance.transform.position.x) * jumpForceX, jumpForceY));
            }
        }

		startJumpTime -= Time.deltaTime;
   }
}
