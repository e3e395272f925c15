/*
 * Walk state for the king. Every update it faces the player and moves horizontally toward the
 * player's x. While the player is within attackRange, it fires the Attack trigger each time a
 * startwaitTime countdown reaches zero. Leaving the state clears any pending Attack trigger.
 */
using UnityEngine;

public class King_Walk : StateMachineBehaviour
{
    Transform _player;
    public float speed = 10f;
    Rigidbody2D _king;

    public float attackRange = 3f;

    float waitTime;
    public float startwaitTime = 2f;

    FlipGraphic_Enemy flip;
   override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        if(PlayerMovement.instance != null)
        {
            _player = PlayerMovement.instance.transform;
        }

        _king = animator.GetComponent<Rigidbody2D>();

        flip = animator.GetComponent<FlipGraphic_Enemy>();

        // attackRange is copied from FlipGraphic_Enemy on entry, overriding this field's value.
        attackRange = flip.attackRange;

        // Entering the state resets the countdown, so with 2 the first attack comes after two
        // seconds spent within range.
        waitTime = startwaitTime;
   }

   override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
       flip.LookAtPlayer();

       Vector2 target = new Vector2(_player.position.x, _king.position.y);

       // Unlike the frog, the king keeps walking while in attack range.
       Vector2 newPos = Vector2.MoveTowards(_king.position, target, speed * Time.fixedDeltaTime);

       _king.MovePosition(newPos);

       float distAway = Vector2.Distance(_player.position, _king.position);

       if(distAway < attackRange)
       {
            if(waitTime <= 0)
            {
                animator.SetTrigger("Attack");
                waitTime = startwaitTime;
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
        }
   }

   override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        // Clearing the trigger stops an Attack set on the last frame from firing after the state
        // has changed.
        animator.ResetTrigger("Attack");
   }
}
