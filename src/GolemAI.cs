using UnityEngine;
using Pathfinding;
using System.Collections;
/// <summary>
/// Enemy that walks toward an active sticky wall or the player and deals damage through an
/// animation event.
/// </summary>
public class GolemAI : EnemyAI
{
    public bool applyDamage;

    /// <summary>
    /// A failed path is ignored, so the previous path and waypoint index stay in use.
    /// </summary>
    private void EndOfPath(Path p)
    {
        if (!p.error)
        {
            path = p;
            // A new path starts from its first waypoint.
            currentWaypoint = 0;
        }
    }

    public override void PathCalculation()
    {
        //If there is no path, then do nothing
        if (path == null)
        {
            Debug.Log("Player is out of range!");
            return;
        }

        if (target != null)
        {
            // The walk direction is only updated while moving, so the animator keeps facing the
            // last direction when stopped.
            if (rb.velocity.y != 0 || rb.velocity.x != 0)
            {
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);

                isMoving = true;
            }

            //If there are no more waypoints, then reached the end of a given PathfindingEngine.
            if (currentWaypoint >= path.vectorPath.Count || Vector2.Distance(enemyGFX.position, target.position) <= atkRange)
            {
                // Being within attack range also counts as the end of the path, so the golem stops
                // pushing once it can hit the target.
                reachedEndOfPath = true;
                return;
            }
            else
            {
                reachedEndOfPath = false;
            }

            //Create a direction vector by subtracting the next waypoint and the current position, 
            //normalize the vector since distance is not important.
            Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

            //Add force to the enemy
            rb.AddForce(direction);

            //Checks if the current waypoint is close enough to the next waypoint.
            //If so then, we add 1 so we increments the value and goes to the next waypoint.
            float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);
            // Advancing past the last waypoint makes the next call report the end of the path.
            if (distance < nextWaypointDistance)
            {
                currentWaypoint++;
            }
        }     
    }

    /// <summary>
    /// Plays one random footstep per movement flag and clears the flag, so a step only sounds after
    /// movement was seen again.
    /// </summary>
    private void PlayWalkAudio()
    {
        if (isMoving)
        {
            walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }

    #region Behaviour

    public override IEnumerator CheckForTarget()
    {
        yield return null;

        // Targets are re-chosen once per second; waitTime counts down by the fixed step between
        // checks.
        if (waitTime <= 0)
        {
            //Checks all the sticky walls if any of them are active.
            for (int i = 0; i < StickWallArray.instance.stickWalls.Length; i++)
            {
                //Checks if any of the sticky walls are active, 0 is the first child, which the sticky wall comes under.
                if (StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).gameObject.activeSelf)
                {
                    //If the the sticky wall sprite is active, then the first child is the sprite and the second child is the parent transform.
                    target = StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).GetChild(0).gameObject.transform;
                    break;
                }
                else
                {
                    target = PlayerMovement.instance.randy;
                }
            }

            // While dialogue is shown or the player sprite is hidden, the golem walks to
            // walkAwayTrans instead of the player.
            if (PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy)
            {
                target = walkAwayTrans;
            }

            if (!player.GetComponent<SpriteRenderer>().enabled)
            {
                target = walkAwayTrans;
            }

            waitTime = 1;
        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }
    }

    public override IEnumerator AttackPlayer()
    {
        yield return null;
        //Generates a circle in the enemies [position] with respect to the radius of [atkRange]. 
        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);
        // The cooldown only counts down while something on the player layer is in range, and once
        // per collider found.
        foreach (Collider2D collider in hitPlayer)
        {
            if (nextAtkTime <= 0)
            {
                enemyAnimator.SetTrigger("Attack");
                // Damage is not dealt here; it waits for ApplyDamageEvent on the attack animation
                // frame.
                applyDamage = true;
                nextAtkTime = startTime;
                Debug.Log("We hit " + collider.name);

                ApplyKnockBackEnemy();
            }
            else
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    //Handles the animation event that goes off on specific frames of the enemy attack.
    public void ApplyDamageEvent()
    {
        // Reads the target at the moment of the animation frame, which may differ from the one
        // that started the attack.
        Transform attackingTarget = target;

        //Checks if the applyDamage bool is true, then refers to the distance between it's current position and the target that was attacking it.
        //If the if statement is true, cached variables are created for each respective target, when applyDamage is triggered the different desired outcomes will happen according to the target.
        if (applyDamage)
        {
            PlayerStats playerStats = attackingTarget.GetComponent<PlayerStats>();
            StickWallStats stickWallStats = attackingTarget.GetComponent<StickWallStats>();

            //Checks if the distance between the two gameobjects follows the given parameters.
            if (Vector2.Distance(transform.position, attackingTarget.position) <= atkRange)
            {
                //Checks if the playerStats is true, if so then the player takes the damage.
                if (playerStats != null)
                {
                    playerStats.TakeDamage(attackDamage);
                }

                //Checks if the stickWallStats is true, if so then the sticky wall takes the damage.
                if (stickWallStats != null)
                {
                    stickWallStats.TakeDamage(attackDamage);
                }

                Debug.Log("Player takes " + attackDamage + " damage");
                applyDamage = false; 
            } 
        }
    }

    //This method creates a  knockBack force with respect to the parameters, that is given in the inspector.
    private void ApplyKnockBackEnemy()
    {
        // The force follows the current velocity, so a faster golem is pushed further.
        rb.AddForce(new Vector2(rb.velocity.x, rb.velocity.y) * knockback);
    }
    #endregion

    #region Gizmo

    private void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
        {
            return;
        }

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
    }
    #endregion
}
