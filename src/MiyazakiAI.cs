/*
 * Animator state behaviour in which the boss chases the bait. On entry it caches the rigidbody and
 * the MiyazakiAE component, makes the body dynamic and copies the attack range. On each state
 * update it moves toward Bait.instance and sets the "Eat" trigger once within range. Without bait
 * it stays where it is.
 */
using UnityEngine;

public class MiyazakiAI : StateMachineBehaviour
{
    Rigidbody2D rb;

    [SerializeField]
    private float speed, atkRange;
    [SerializeField]
    private Transform player;
    [SerializeField]
    private MiyazakiAE miyazaki;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        this.rb = animator.GetComponent<Rigidbody2D>();
        this.miyazaki = animator.GetComponent<MiyazakiAE>();

        // The idle and eat states make the body static, so it must be made dynamic again before
        // MovePosition can move it.
        rb.bodyType = RigidbodyType2D.Dynamic;

        if (PlayerMovement.instance != null)
        {
            this.player = PlayerMovement.instance.transform;
        }

        atkRange = miyazaki.atkRange;
    }


    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Bait.instance != null)
        {
            //Moves towards the bait
            Vector2 target = new Vector2(Bait.instance.transform.position.x, Bait.instance.transform.position.y);
            // Step is speed × fixedDeltaTime; speed 5 with a 0.02 fixed step moves 0.1 units per
            // state update.
            Vector2 newPos = Vector2.MoveTowards(rb.position, target, speed * Time.fixedDeltaTime);
            rb.MovePosition(newPos);
            //Checks distance between the bait and boss
            if (Vector2.Distance(rb.position, Bait.instance.transform.position) < atkRange)
            {
                animator.SetTrigger("Eat");
            }

        }
        else
        {
            return;
        }
    }
}
