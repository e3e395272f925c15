/*
 * An EnemyAI subclass that chases the player while the player's sprite is shown and heads for
 * walkAwayTrans while it is hidden. Each physics step moves along the current path, starts a
 * CheckForTarget coroutine that picks the target one frame later, and spawns a wraith on a
 * cooldown when the visible player's target is within atkRange.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowAI : EnemyAI
{
    private float timeBtWShots;
    public float startTimeBtWShots;
    public GameObject wraith;

    void EndOfPath(Path p)
    {
        // Only successful paths replace the current one, restarting at waypoint 0.
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    public override IEnumerator CheckForTarget()
    {
        yield return null;

        //If the player isn't visible, avoid it.
        if (player.GetComponent<SpriteRenderer>().enabled)
        {
            target = PlayerMovement.instance.randy;
        }
        else
        {
            target = walkAwayTrans;
        }
    }

    void SpawnWraith()
    {
        // The cooldown starts at zero, so the first in-range step spawns at once; afterwards it
        // drains by the physics step on each call.
        if (timeBtWShots <= 0)
        {
            enemyAnimator.SetTrigger("Attack");
            Vector2 direction = new Vector2(player.position.x, player.position.y);
            direction.Normalize();
            timeBtWShots = startTimeBtWShots;
            // The wraith appears at the shadow with no rotation and is given no target here.
            Instantiate(wraith, transform.position, Quaternion.identity);
        }
        else
        {
            timeBtWShots -= Time.deltaTime;
        }
    }

    public override void FixedUpdate()
    {

        PathCalculation();

        StartCoroutine(CheckForTarget());

        if (target != null)
        {

            if (Vector2.Distance(enemyGFX.position, target.position) <= atkRange && player.GetComponent<SpriteRenderer>().enabled)
            {
                SpawnWraith();
            }
        }
        else
        {
            return;
        }

    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
            return;

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
        Gizmos.DrawWireSphere(enemyGFX.position, stoppingDistance);
    }
}
