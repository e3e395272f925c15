using UnityEngine;
using Pathfinding;

/// <summary>
/// Ranged enemy that approaches the player, backs off when too close, and fires projectiles.
/// </summary>
public class IceGolemAI : EnemyAI
{
    public float retreatDistance = 1f;

    private float timeBtWShots;
    public float startTimeBtWShots;

    public GameObject projectile;
    public Vector2 shootingDirection;

    /// <summary>
    /// The speed actually used for movement, changed by UpdatePath when retreating.
    /// </summary>
    private float speedPlaceholder;

    /// <summary>
    /// Holds the most recently awakened ice golem; with several, only the last is kept.
    /// </summary>
    public static IceGolemAI instance;
    private void Awake()
    {
        instance = this;
    }

    public override void Start()
    {
        base.Start();
        speedPlaceholder = speed;
    }

    public override void UpdatePath()
    {
        // Outside retreatDistance it paths to the target at full speed.
        if (seeker.IsDone() && Vector2.Distance(player.position, rb.position) > retreatDistance)
        {
            seeker.StartPath(rb.position, target.position, EndOfPath);
            speedPlaceholder = speed;
        }
        else if (Vector2.Distance(player.position, rb.position) <= retreatDistance && seeker.IsDone())
        {
            // Inside retreatDistance it paths to the target mirrored through itself, away from it,
            // at a quarter speed; with speed 200 that is 50.
            seeker.StartPath(rb.position, rb.position * 2 - (Vector2)target.position, EndOfPath);
            speedPlaceholder = speed / 4;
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
        //If there is no path, then do nothing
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

        //If there are no more waypoints, then reached the end of a given PathfindingEngine.
        if (currentWaypoint >= path.vectorPath.Count || Vector2.Distance(player.position, rb.position) <= stoppingDistance && Vector2.Distance(player.position, rb.position) > retreatDistance)
        {
            reachedEndOfPath = true;
            return;
        }
        else
        {
            reachedEndOfPath = false;
        }

        //Create a direction vector by subtracting the next waypoint and the current position, 
        //normalize the vector since distance is not important.
        Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speedPlaceholder * Time.deltaTime;

        //Add force to the enemy
        rb.AddForce(direction);

        //Checks if the current waypoint is close enough to the next waypoint.
        //If so then, we add 1 so we increments the value and goes to the next waypoint.
        float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);
        if (distance < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }

    private void SpawnHead()
    {
        if (timeBtWShots <= 0)
        {
            enemyAnimator.SetTrigger("Attack");
            // Stores the player position as the aim point the projectile is given.
            shootingDirection = new Vector2(player.position.x, player.position.y);
            timeBtWShots = startTimeBtWShots;
            Instantiate(projectile, transform.position, transform.rotation).GetComponent<EnemyProjectile>().target = shootingDirection;
        }
        else
        {
            // The cooldown only counts down on calls made while it is not yet zero.
            timeBtWShots -= Time.deltaTime;
        }
    }

    public override System.Collections.IEnumerator AttackPlayer()
    {
        yield return null;
        SpawnHead();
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
