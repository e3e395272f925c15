/*
 * A ranged enemy built on EnemyAI that follows A* paths toward its target, backs away once the
 * player comes within retreatDistance, and spawns a projectile prefab on a cooldown while the
 * visible player is present and the target is in atkRange. Each physics step runs PathCalculation,
 * then starts a CheckForTarget coroutine that, about once a second, retargets to the bait or to
 * walkAwayTrans while the player's sprite is hidden. Paths come back through EndOfPath, which
 * swaps in each successful path and restarts its waypoint index.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MushroomKnightAI : EnemyAI
{
    public float retreatDistance = 1f;

    private float timeBtWShots;
    public float startTimeBtWShots;
    public GameObject projectile;


    public override void UpdatePath()
    {
        //If we haven't reach path and the player is still not in the range of going away, return to that index in the List.
        if (seeker.IsDone() && Vector2.Distance(player.position, rb.position) > retreatDistance)
        {
            // Outside retreatDistance the path goes to target, which may be the player, the bait
            // or walkAwayTrans, though the distance is measured to the player.
            seeker.StartPath(rb.position, target.position, EndOfPath);
        }
        else if(Vector2.Distance(player.position, rb.position) <= retreatDistance && seeker.IsDone())
        {
            // Mirrors the target through the knight, so the path leads straight away from it.
            seeker.StartPath(rb.position, rb.position * 2 - (Vector2)target.position, EndOfPath);
        }
    }

    void EndOfPath(Path p)
    {
        if (!p.error)
        {
            // Only successful paths replace the current one, and following restarts at waypoint 0.
            path = p;
            currentWaypoint = 0;
        }
    }


    public override void PathCalculation()
    {
        if (path == null)
        {
            Debug.Log("Player is out of range!");
            return;
        }

        //Velocity for animation
        if (rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
        }

        //Moves towards the player
        if (currentWaypoint >= path.vectorPath.Count || Vector2.Distance(target.position, rb.position) <= stoppingDistance && Vector2.Distance(target.position, rb.position) > retreatDistance)
        {
            // && binds before ||, so movement halts when the path is used up or when the target
            // lies farther than retreatDistance yet within stoppingDistance.
            reachedEndOfPath = true;
            return;
        }
        else
        {
            reachedEndOfPath = false;
        }

        // With speed 200 and a 0.02 s physics step the push has magnitude 4 toward the current
        // waypoint.
        Vector2 force = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

        rb.AddForce(force);

        float dist = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

        if (dist < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }


    void PlayWalkAudio()
    {
        if (isMoving)
        {
            // The int overload of Random.Range excludes its upper bound, so every index of
            // audioClip can be picked; clearing isMoving limits it to one clip per set.
            walkAudio.PlayOneShot(audioClip[UnityEngine.Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }

    public override IEnumerator CheckForTarget()
    {
        // The check waits one frame, so the retarget happens after the physics step that started
        // it.
        yield return null;
       
        if (waitTime <= 0f)
        {
            //If player is disabled, walk to random point.
            if (!player.GetComponent<SpriteRenderer>().enabled)
            {
                //As long as there is a bait in the scene, prioritize it.
                if (Bait.instance != null)
                {
                    // When the player is visible nothing here changes target, so a bait or
                    // walkAwayTrans target stays until other code resets it.
                    target = Bait.instance.transform;
                }
                else
                {
                    target = walkAwayTrans;
                }
            }

            // waitTime throttles the check: it resets to 1 and drops by the fixed step on each
            // later run, so with a 0.02 s step about every fiftieth run checks again.
            waitTime = 1f;
        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }

    }

    void SpawnDrone()
    {
        if (timeBtWShots <= 0)
        {
            enemyAnimator.SetTrigger("Attack");
            Vector2 direction = new Vector2(player.position.x, player.position.y);
            timeBtWShots = startTimeBtWShots;
            // The prefab spawns at the knight with no rotation and is given no target here.
            Instantiate(projectile, transform.position, Quaternion.identity);
        }
        else
        {
            timeBtWShots -= Time.deltaTime;
        }
    }

    void FixedUpdate()
    {

        PathCalculation();

        if (target != null)
        {
            // A new CheckForTarget coroutine starts on every physics step that has a target.
            StartCoroutine(CheckForTarget());

            if (Vector2.Distance(enemyGFX.position, target.position) <= atkRange && player.GetComponent<SpriteRenderer>().enabled)
            {
                SpawnDrone();
            }
        }
        else
        {
            return;
        }

        if (target == null)
        {
            target = walkAwayTrans;
        }
    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
            return;

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
        Gizmos.DrawWireSphere(enemyGFX.position, stoppingDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, retreatDistance);
    }
}
