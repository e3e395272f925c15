/*
 * Back-dash state: on each update the ninja slides horizontally toward the player's x position at
 * speed while keeping its own height.
 */
using UnityEngine;

public class Ninja_BackDash : StateMachineBehaviour
{
    Transform _player;
    Rigidbody2D _ninja;
    public float speed = 10f;
    FlipGraphic_Enemy flip;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (PlayerMovement.instance != null)
        {
            // The update dereferences _player, so PlayerMovement.instance must exist when the
            // state is entered.
            _player = PlayerMovement.instance.transform;
        }
        _ninja = animator.transform.GetComponent<Rigidbody2D>();

        flip = animator.GetComponent<FlipGraphic_Enemy>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Vector2 target = new Vector2(_player.position.x, _ninja.position.y);
        // Defaults give 10 × 0.02 = 0.2 units per update.
        Vector2 newpos = Vector2.MoveTowards(_ninja.position, target, speed * Time.fixedDeltaTime);
        _ninja.MovePosition(newpos);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
