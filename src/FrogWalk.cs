/*
 * Walk state for the frog. Each update it faces the player. Within attackRange it fires Attack
 * every startwaitTime seconds, and isJumping when closer than jumpRange. Otherwise it slides
 * horizontally toward the player.
 */
using UnityEngine;

public class FrogWalk : StateMachineBehaviour
{
    Transform _player;
    public float speed = 10f;
    Rigidbody2D _frog;

    public float attackRange = 3f;

	public float jumpRange = 2f;

	float waitTime;
	public float startwaitTime = 2f;

    FlipGraphic_Enemy flip;
   override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        if(PlayerMovement.instance != null)
        {
            _player = PlayerMovement.instance.transform;
        }

        _frog = animator.GetComponent<Rigidbody2D>();

        flip = animator.GetComponent<FlipGraphic_Enemy>();

        // Both ranges come from FlipGraphic_Enemy on entry, overriding the values set on this
        // behaviour.
        attackRange = flip.attackRange;
        jumpRange = flip.jumpRange;

		waitTime = startwaitTime;
   }

   override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
		flip.LookAtPlayer();

		float distAway = Vector2.Distance(_player.position, _frog.position);
		if(distAway <= attackRange)
		{
			// The countdown only runs while the player is in range, so stepping out pauses it
			// rather than resetting it.
			if(waitTime <= 0)
			{
			 animator.SetTrigger("Attack");
			 waitTime = startwaitTime;
			}
			else
			{
				waitTime -= Time.deltaTime;
			}

			if(distAway < jumpRange)
			{
				animator.SetTrigger("isJumping");
			}
		}
		else
		{
        	// The target keeps the frog's own y, so the frog only moves horizontally and only
        	// while the player is out of attack range.
        	Vector2 target = new Vector2(_player.position.x, _frog.position.y);

        	Vector2 newPos = Vector2.MoveTowards(_frog.position, target, speed * Time.fixedDeltaTime);

        	_frog.MovePosition(newPos);
		}
   }
}
