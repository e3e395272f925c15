/*
 * Ranged wizard enemy that keeps a band of distance from the player and spawns fireball
 * projectiles. UpdatePath heads for the target while the player is beyond retreatDistance, and
 * heads away from it once the player is closer. PathCalculation follows the waypoints but halts
 * while the player is between retreatDistance and stoppingDistance. Each FixedUpdate moves along
 * the path, starts the CheckForTarget coroutine, and fires when the player is visible within
 * atkRange of the graphics.
 */
using Pathfinding;
using UnityEngine;

public class WizAI : EnemyAI
{

    /// <summary>
    /// Inside this distance from the player, the wizard paths away from its target instead of
    /// toward it.
    /// </summary>
    public float retreatDistance = 1;

    /// <summary>
    /// Countdown to the next fireball. At zero or below, one is spawned and the countdown resets to
    /// startTimeBtWShots.
    /// </summary>
    private float timeBtWShots;

    public float startTimeBtWShots;
    public GameObject projectile;

    public override void UpdatePath()
    {
        //Targets walkable points close to Player
        if (seeker.IsDone() && Vector2.Distance(player.position, rb.position) > retreatDistance)
        {
            seeker.StartPath(rb.position, target.position, EndOfPath);
        }
        else if (Vector2.Distance(player.position, rb.position) <= retreatDistance && seeker.IsDone())
        {
            // Mirrors the target through the wizard, so the path leads straight away from it.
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
        }

        // For example, with retreatDistance 1 and stoppingDistance 5, a player 3 units away holds
        // the wizard in place, while a player 0.8 units away lets it move along its retreat path.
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
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the force is speed times that
        // step along the direction.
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
            walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }

    void SpawnFireball()
    {
        // The countdown only moves on physics steps where the player is in range and visible.
        if (timeBtWShots <= 0)
        {
            enemyAnimator.SetTrigger("Attack");
            Vector2 shootingDirection = new Vector2(player.position.x, player.position.y);
            timeBtWShots = startTimeBtWShots;

            // The projectile starts at the wizard's position with no rotation.
            Instantiate(projectile, transform.position, Quaternion.identity);
            
        }
        else
        {
            timeBtWShots -= Time.deltaTime;
        }
    }

    public override void FixedUpdate()
    {
        PathCalculation();
        // A new CheckForTarget coroutine is started on every physics step.
        StartCoroutine(CheckForTarget());

        // The sprite check means a hidden player is never fired at, even inside atkRange.
        if (Vector2.Distance(enemyGFX.position, player.position) <= atkRange && player.GetComponent<SpriteRenderer>().enabled == true)
        {
            SpawnFireball();
        }
    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
            return;

        // Draws the attack, stopping and retreat radii in the editor when the object is selected.
        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
        Gizmos.DrawWireSphere(enemyGFX.position, stoppingDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, retreatDistance);
    }
}
