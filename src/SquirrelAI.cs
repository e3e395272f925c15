/*
 * Ranged enemy that keeps a band of distance from the player and throws projectiles at it.
 * UpdatePath asks the seeker for a path toward the target while the player is beyond
 * retreatDistance, and for a path pointing away once the player is closer. PathCalculation follows
 * the waypoints but stops while the player sits between retreatDistance and stoppingDistance.
 * CheckForTarget picks an active stick wall, the player's character or a walk-away point.
 * ThrowAcorn triggers the attack and stores the player's position, and AttackAnimation must come
 * after it, since it spawns the projectile only when that throw is pending.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquirrelAI : EnemyAI
{

    /// <summary>
    /// Inside this distance from the player, the squirrel paths away instead of toward its target.
    /// </summary>
    public float retreatDistance = 1;

    /// <summary>
    /// Countdown to the next throw. At zero or below, a throw happens and the countdown resets to
    /// startTimeBtWShots.
    /// </summary>
    private float timeBtWShots;

    public float startTimeBtWShots;
    public GameObject projectile;

    /// <summary>
    /// The player's position captured at throw time; the projectile flies to this point, not to
    /// where the player later moves.
    /// </summary>
    public Vector2 shootingDirection;

    private bool isAttacking;
    public static SquirrelAI instance;

    void Awake()
    {
        instance = this;
    }

   
   

    public override void UpdatePath()
    {
        //Targets walkable points close to Player
        if (seeker.IsDone() && Vector2.Distance(player.position, rb.position) > retreatDistance)
        {
            seeker.StartPath(rb.position, target.position, EndOfPath);
        }
        else if (Vector2.Distance(player.position, rb.position) <= retreatDistance && seeker.IsDone())
        {
            // Mirrors the target through the squirrel, so the path leads straight away from it.
            seeker.StartPath(rb.position, rb.position * 2 - (Vector2)target.position, EndOfPath);
        }
    }

    private void EndOfPath(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    public override void PathCalculation()
    {
        //No Path
        if (path == null)
        {
            Debug.Log("Player is out of range!");
            return;
        }


        if (rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
            // PlayWalkAudio reads this flag, plays a step sound and clears it.
            isMoving = true;
        }

        // Pushing stops when the path is used up or when the player is inside the band. For
        // example, with retreatDistance 1 and stoppingDistance 4, a player 3 units away halts the
        // squirrel, while a player 0.5 units away lets it keep fleeing.
        if (currentWaypoint >= path.vectorPath.Count || ((Vector2.Distance(player.position, rb.position) <= stoppingDistance && Vector2.Distance(player.position, rb.position) > retreatDistance)))
        {
            reachedEndOfPath = true;
            return;
        }
        else
        {
            reachedEndOfPath = false;
        }

        //Pathing Direction
        Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized;
        Vector2 force = direction * speed * Time.deltaTime;
        rb.AddForce(force);


        float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

        if (distance < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }


    void PlayWalkAudio()
    {
        if (isMoving == true)
        {
            if (walkAudio != null)
            {
                // The int overload of Random.Range excludes its upper bound, so any index from 0
                // to Length - 1 can be chosen.
                walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            }
            isMoving = false;
        }
    }

    public override IEnumerator CheckForTarget()
    {
        // The search runs one frame after the coroutine starts. The waitTime countdown then lets a
        // search happen about once per second of physics steps, provided the coroutine is started
        // once per step.
        yield return null;
      
        if (waitTime <= 0)
        {
            // The first stick wall whose first child is active becomes the target. If none is
            // active, the player's character becomes the target. With an empty array, the target
            // keeps its previous value.
            for (int i = 0; i < StickWallArray.instance.stickWalls.Length; i++)
            {
                if (StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).gameObject.activeSelf == true)
                {
                    target = StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.transform;
                    break;
                }
                else
                {
                    target = PlayerMovement.instance.randy;
                }
            }

            //Exception if Randy is Walked away
            if ((PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy) || player.GetComponent<SpriteRenderer>().enabled == false)
            {
                target = walkAwayTrans;
            }
         
            waitTime = 1f;
        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }
    }

    void ThrowAcorn()
    {
        // The countdown only moves while ThrowAcorn is being called; for example, with
        // startTimeBtWShots 2, about two seconds of such calls must pass between throws.
        if (timeBtWShots <= 0)
        {
            enemyAnimator.SetTrigger("Attack");
            shootingDirection = new Vector2(player.position.x, player.position.y);
            isAttacking = true;
            timeBtWShots = startTimeBtWShots;
        }
        else
        {
            timeBtWShots -= Time.deltaTime;
        }
    }

    public override IEnumerator AttackPlayer()
    {
        ThrowAcorn();
        // Throws first, if the cooldown allows, and then returns the base attack enumerator.
        return base.AttackPlayer();
    }

    void AttackAnimation()
    {
        if (isAttacking == true)
        {
            Vector2 toTarget = shootingDirection - (Vector2)transform.position;
            // The angle is taken from the squirrel toward the stored player position.
            float angle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;

            GameObject go = Instantiate(projectile, transform.position, Quaternion.identity);
            // The projectile is rotated by the aim angle in degrees; for example, a stored point
            // straight above the squirrel gives Atan2(1, 0) = 90.
            go.transform.Rotate(0, 0, angle);
            go.GetComponent<AcornAI_Squirrel>().target = shootingDirection;

            // Clearing the flag means one throw spawns one projectile, even if this method is
            // called again.
            isAttacking = false;
        }
    }

    /// <summary>
    /// Draws the attack, stopping and retreat radii around the graphics transform when the object
    /// is selected in the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
            return;

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
        Gizmos.DrawWireSphere(enemyGFX.position, stoppingDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, retreatDistance);
    }
}
