using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranged enemy that paths toward the player but backs off inside retreatDistance and throws spears
/// on a cooldown.
/// </summary>
public class AcornKnightAI : EnemyAI
{
    public float retreatDistance = 1f;

    // time between shots
    float timeBtWShots;

    // start time between shots
    public float startTimeBtWShots;

    // projectile
    public GameObject projectile;

    // where acorn spawns in world along with its shooting direction
    public Vector2 shootingDirection;

    public static AcornKnightAI instance;

    private void Awake()
    {
        instance = this;
    }
    //update path
    public override void UpdatePath()
    {
        //create path when current position of player is greater than retreat distance between 2 gameobjects
        if (seeker.IsDone() && Vector2.Distance(player.position, rb.position) > retreatDistance)
        {
            //path starts where rb position is at and ends where target is
            seeker.StartPath(rb.position, target.position, EndOfPath);          
        }
        //same logic as found above but if distance is now equal to player drops back
        else if (Vector2.Distance(player.position, rb.position) <= retreatDistance )
        {
            if (seeker.IsDone())
            {
                // Paths to the target mirrored through the knight, straight away from it.
                seeker.StartPath(rb.position, rb.position * 2 - (Vector2)target.position, EndOfPath);
            }
           
        }
      
    }

    /// <summary>
    /// Only error-free paths are taken, and following restarts at the first waypoint.
    /// </summary>
    void EndOfPath(Path p)
    {
        //there are no path errors
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    //attack player by spearing at them
    public override IEnumerator AttackPlayer()
    {
        yield return null;
        //adjust timeBtw shots to allow particular timing between each attack
        if (timeBtWShots <= 0 )
        {
            enemyAnimator.SetTrigger("Attack");
            // Aims at the player's world position; the rotation below points from this enemy
            // toward it.
            shootingDirection = new Vector2(player.position.x, player.position.y);
            timeBtWShots = startTimeBtWShots;
            GameObject acornSpear = Instantiate(projectile, transform.position, Quaternion.identity);
            acornSpear.GetComponent<ThornAI>().target = shootingDirection;

            //rotates spear so when spear goes in direction rotation is correct instead of default orientation
            acornSpear.transform.Rotate(0f, 0f, Mathf.Atan2(shootingDirection.y - transform.position.y, shootingDirection.x - transform.position.x) * Mathf.Rad2Deg);
        }
        else
        {
            // The cooldown drops only while it is running, by one frame's time per call.
            timeBtWShots -= Time.deltaTime;
        }
    }
    private void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
        {
            return;
        }
        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
        Gizmos.DrawWireSphere(enemyGFX.position, stoppingDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, retreatDistance);

    }
}
