/*
 * Moves a drone along its path toward the player while the player's sprite is enabled, and
 * otherwise toward walkAwayTrans. It picks a new target once per second. Coming within atkRange of
 * the player fires the Death trigger and sets isDead. AnimationEvent then deals attackDamage,
 * spawns an explosion and destroys the parent, but only if the player is still in range.
 */
using UnityEngine;
using Pathfinding;

public class DroneAI : EnemyAI
{
    public GameObject explosionPrefab;
    PlayerStats playerStats;
    bool isDead;


    public override void Start()
    {
        base.Start();

        playerStats = PlayerStats.instance;
    }

    void EndOfPath(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    void DetermineTarget()
    {
        // While the player's sprite is enabled the player is always the target; both remaining
        // branches choose walkAwayTrans.
        if (playerStats.GetComponent<SpriteRenderer>().enabled == true)
        {
            target = PlayerMovement.instance.randy;
        }
        else if (PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy)
        {
            target = walkAwayTrans;
        }
        else
        {
            target = walkAwayTrans;
        }
    }

    public override void FixedUpdate()
    {
        PathCalculation();

        if (target != null)
        {
            // This runs on every tick the drone is in range, so the Death trigger keeps being set
            // until the animation takes over.
            if (target == PlayerMovement.instance.randy && Vector2.Distance(transform.position, PlayerMovement.instance.randy.position) <= atkRange)
            {
                enemyAnimator.SetTrigger("Death");
                isDead = true;
            }

            if (waitTime <= 0)
            {
                // Retargeting happens once per second of fixed time.
                waitTime = 1f;

                DetermineTarget();
            }
            else
            {
                waitTime -= Time.fixedDeltaTime;
            }
        }
    }

    void AnimationEvent()
    {
        if (isDead)
        {
            // Range is checked again when the event fires, so a player who has moved away takes no
            // damage and the drone is not removed here.
            if (Vector2.Distance(transform.position, PlayerMovement.instance.randy.position) <= atkRange)
            {
                playerStats.TakeDamage(attackDamage);

                Debug.Log("Player is hit!");

                Instantiate(explosionPrefab, transform.position, transform.rotation);
                Destroy(transform.parent.gameObject);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, atkRange);
    }
}
