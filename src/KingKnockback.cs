/*
 * Knockback state for the king. Each update moves the body horizontally toward the player's x
 * position mirrored around zero, keeping its own height, by speed times the fixed step.
 */
using UnityEngine;

public class KingKnockback : StateMachineBehaviour
{
    Transform _player;
    public float speed = 10f;
    Rigidbody2D _king;
   override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        if(PlayerMovement.instance != null)
        {
            _player = PlayerMovement.instance.transform;
        }

        _king = animator.GetComponent<Rigidbody2D>();
   }

   override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        // The mirror is around world x 0, not the king's position. A player at x 3 sends the king
        // toward x -3, and a player at -3 sends it toward 3.
        Vector2 target = new Vector2(-_player.position.x, _king.position.y);

        Vector2 newPos = Vector2.MoveTowards(_king.position, target, speed * Time.fixedDeltaTime);

        _king.MovePosition(newPos);
   }
}
