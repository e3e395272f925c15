/*
 * Moves a cactus spawn enemy along A* waypoints toward its target and hits colliders on the player
 * layer within atkRange. PathCalculation pushes the rigidbody toward the current waypoint on each
 * call. It stops once the path is done, or once the target is within atkRange while the player's
 * randySprite is disabled. AttackPlayer then applies one cooldown to every collider it finds.
 * Players lose health and food and start bleeding, and enemies take 45 extra damage.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class CactiSpawnAI : EnemyAI
{
    [SerializeField]
    private int foodAmount = 2;
    public int bleedDamageTime;
    public UnityEngine.Experimental.Rendering.Universal.Light2D attackRadiusLight;

    public override void Start()
    {
        base.Start();
        // The light's outer radius equals atkRange, so the visible ring matches the circle
        // AttackPlayer tests.
        attackRadiusLight.pointLightOuterRadius = atkRange;
    }

    private void EndOfPath(Path p)
    {
        // Only an error-free path replaces the current one, and resetting currentWaypoint restarts
        // steering from its first point.
        if (!p.error)
        {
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

        if (target != null)
        {
            if (rb.velocity.y != 0 || rb.velocity.x != 0)
            {
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
                isMoving = true;
            }

            // Pushing stops when every waypoint is passed, or when the target is within atkRange
            // and randySprite is disabled; reachedEndOfPath records which branch ran.
            if (currentWaypoint >= path.vectorPath.Count || (Vector2.Distance(enemyGFX.position, target.position) <= atkRange && !PlayerMovement.instance.randySprite.enabled))
            {
                reachedEndOfPath = true;
                return;
            }
            else
            {
                reachedEndOfPath = false;

                // The direction is normalised, so the push depends only on speed and frame time,
                // not on how far away the waypoint is.
                Vector2 force = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

                rb.AddForce(force);

                float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

                if (distance < nextWaypointDistance)
                {
                    currentWaypoint++;
                }
            }
        }
    }

    public override IEnumerator AttackPlayer()
    {
        yield return null;

        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);

        foreach (Collider2D player in hitPlayer)
        {
            // nextAtkTime is shared across the loop: a hit resets it to startTime, and each
            // further collider in range counts it down by fixedDeltaTime instead of being hit.
            if (nextAtkTime <= 0)
            {
                if (player.GetComponent<PlayerStats>() != null)
                {
                    player.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                    player.GetComponent<PlayerStats>().LoseFood(foodAmount);
                    player.GetComponent<BleedDamageManager>().ApplyBleedEffect(bleedDamageTime);
                }
                else if (player.GetComponent<EnemyStats>() != null)
                {
                    // Other enemies take attackDamage plus this bonus, so an attackDamage of 10
                    // deals 55.
                    int dmgToEnemies = 45;

                    player.GetComponent<EnemyStats>().TakeDamage(attackDamage + dmgToEnemies);
                }
               
                nextAtkTime = startTime;
            }
            else
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
        {
            return;
        }

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
    }
}
