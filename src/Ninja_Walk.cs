/*
 * Walk state: the ninja faces the player and slides horizontally toward them each update. While
 * the player is within attackRange, waitTime counts down and then the "Attack" trigger fires. On
 * exit the ninja takes one step directly away from the player at double speed, and the Attack
 * trigger is cleared.
 */
using UnityEngine;

public class Ninja_Walk : StateMachineBehaviour
{
    Transform _player;
    Rigidbody2D _ninja;
    public float speed = 10f;
    /// <summary>
    /// Overwritten on every entry with FlipGraphic_Enemy.attackRange.
    /// </summary>
    public float attackRange = 3f;
    public float startwaitTime = 2f;
    private float waitTime;
    FlipGraphic_Enemy flip;


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (PlayerMovement.instance != null)
        {
            _player = PlayerMovement.instance.transform;
        }
        _ninja = animator.transform.GetComponent<Rigidbody2D>();
        _ninja.bodyType = RigidbodyType2D.Dynamic;

        flip = animator.GetComponent<FlipGraphic_Enemy>();

        attackRange = flip.attackRange;
        // Restarting the wait on entry delays the first attack by startwaitTime after the player
        // comes into range.
        waitTime = startwaitTime;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        flip.LookAtPlayer();
        Vector2 target = new Vector2(_player.position.x, _ninja.position.y);
        Vector2 newpos = Vector2.MoveTowards(_ninja.position, target, speed * Time.fixedDeltaTime);
        _ninja.MovePosition(newpos);

        // Uses full 2D distance, including height. Outside the range the countdown pauses without
        // resetting.
        if(Vector2.Distance(_player.position, _ninja.position) < attackRange)
        {
            if(waitTime <= 0)
            {
                animator.SetTrigger("Attack");
                // With the default of 2, later attacks come every 2 seconds while the player stays
                // in range.
                waitTime = startwaitTime;
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
        }

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Makes the ninja run away when it attacks
        Vector2 target = new Vector2(2 * _ninja.position.x - _player.position.x, _ninja.position.y);
        // OnStateExit runs once, so this is a single step of 10 × 2 × 0.02 = 0.4 units with the
        // defaults.
        Vector2 newpos = Vector2.MoveTowards(_ninja.position, target, speed * 2f * Time.fixedDeltaTime);
        _ninja.MovePosition(newpos);

        // Clears an Attack trigger that is still set, so it does not fire again on re-entry.
        animator.ResetTrigger("Attack");
    }
}
