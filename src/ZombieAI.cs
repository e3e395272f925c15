/*
 * Drives a zombie enemy on top of EnemyAI: each physics step it pushes its rigidbody along the
 * current path, chooses a target and attacks whatever is in range. It prefers an active stick
 * wall, then the player. It switches to the bait or a walk-away point when the player's sprite is
 * hidden, and to the walk-away point while dialogue shows. Its attacks apply bleed and damage to
 * players or stick walls on a cooldown counted in physics steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Pathfinding;

public class ZombieAI : EnemyAI
{

    [SerializeField] public Light2D light;


    public int bleedTime = 10;
    public int bleedDamage = 5;
  

    public override void PathCalculation()
    {
            if (path == null)
                return;

        // Direction parameters update only while moving, so the last facing is kept when the
        // zombie stops.
        if (rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
            isMoving = true;
        }

        // Past the last waypoint it stops pushing and flags the end of the path, which the bait
        // check uses to start eating.
        if (currentWaypoint >= path.vectorPath.Count)
        {
            reachedEndOfPath = true;
            return;
        }
        else
        {
            reachedEndOfPath = false;
        }

        // The force is direction times speed times frame time, so a higher speed gives stronger
        // acceleration rather than a fixed velocity.
        Vector2 force = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

        rb.AddForce(force);

        float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

        // It moves on to the next waypoint once it is within nextWaypointDistance.
        if (distance < nextWaypointDistance)
        {
            currentWaypoint++;

        }

    }

    void EndOfPath(Path p)
    {
        // Accepts a computed path only if it reports no error, and restarts at its first waypoint.
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

 
    void PlayWalkAudio()
    {
        if (isMoving)
        {
            // Integer Random.Range excludes its upper bound, so every index of audioClip can be
            // picked.
            walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            // Clearing the flag means the next step sound waits until PathCalculation sees
            // movement again.
            isMoving = false;
        }
    }

  
    public override IEnumerator CheckForTarget()
    {
        // Waits one frame before checking. Retargeting happens only when waitTime has run out,
        // then waitTime resets to one second. With 0.02 second steps, that takes about 50
        // coroutine starts.
        yield return null;

        if (waitTime <= 0)
        {
            if (StickWallArray.instance != null)
            {
                // The first stick wall whose first child is active becomes the target. Each
                // inactive wall checked before it sets the player as the target, so with no active
                // wall the player is chosen.
                for (int i = 0; i < StickWallArray.instance.stickWalls.Length; i++)
                {
                    if (StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).gameObject.activeSelf)
                    {
                        target = StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.transform;
                        break;
                    }
                    else
                    {
                        target = PlayerMovement.instance.randy;
                    }

                }
            }

            if (player != null)
            {
                // A hidden player sprite sends the zombie to the bait if one is placed, otherwise
                // to walkAwayTrans. Eating starts only once the path end is reached while the bait
                // is the target.
                if (player.GetComponent<SpriteRenderer>().enabled == false)
                {
                    if (Bait.instance != null)
                    {
                        target = Bait.instance.transform;
                        if (reachedEndOfPath && target == Bait.instance.transform)
                        {
                            enemyAnimator.SetBool("isEating", true);
                        }
                    }
                    else
                    {
                        target = walkAwayTrans;
                    }

                }


                // This is checked last, so showing dialogue overrides every earlier choice.
                if (player.GetComponent<Animator>().GetBool("DialogueDisplayed") == true)
                {
                    target = walkAwayTrans;
                }


            }
            // The reset happens only after a retarget, so the countdown restarts from one second.
            waitTime = 1f;

        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }

    }
   
    
    public override void FixedUpdate()
    {
        PathCalculation();
        // A new CheckForTarget coroutine starts every physics step, and each one counts waitTime
        // down once.
        StartCoroutine(CheckForTarget());
        if (target != null)
        {
            if (Vector2.Distance(enemyGFX.position, target.position) <= atkRange)            {
                StartCoroutine(AttackPlayer());
            }
        }

        if (target == null)
        {
            // Falls back to walkAwayTrans whenever no target is set.
            target = walkAwayTrans;
        }
    }

    void EatingAE()
    {
        enemyAnimator.SetBool("isEating", false);
    }

    public override IEnumerator AttackPlayer()
    {
        yield return null;
        // Handles each collider on playerLayer within atkRange in turn. The cooldown is shared, so
        // with two in range the first attack resets it and the second collider takes one tick off.
        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);
        foreach (Collider2D Player in hitPlayer)
        {
            if (nextAtkTime <= 0)
            {
                enemyAnimator.SetTrigger("Attack");
                // Bleed is applied before damage and only when bleedTime is non-zero. A hit with
                // PlayerStats is damaged as the player; otherwise one with StickWallStats is
                // damaged as a wall.
                if (Player.GetComponent<BleedDamageManager>() != null && bleedTime != 0){
                    Player.GetComponent<BleedDamageManager>().ApplyBleedEffect(bleedTime);
                }
               
                if (Player.GetComponent<PlayerStats>() != null)
                {
                    Player.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                }
                else if (Player.GetComponent<StickWallStats>() != null)
                {
                    Player.GetComponent<StickWallStats>().TakeDamage(attackDamage);
                }

                nextAtkTime = startTime;
            }
            else
            {
                // The cooldown counts down only while something is in range, one fixed step per
                // collider per call.
                nextAtkTime -= Time.fixedDeltaTime;
            }

        }
    }


    void OnDrawGizmosSelected()
    {
        // Without the graphics transform, no range gizmo is drawn in the editor.
        if (enemyGFX == null)
        {
            return;
        }

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);

    }
}
