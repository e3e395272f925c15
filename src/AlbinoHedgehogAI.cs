using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Melee enemy that goes for active stick walls first, then bait or a walk-away point if the player
/// hides, and makes the player bleed.
/// </summary>
public class AlbinoHedgeHogAI : EnemyAI
{
    //food reduction used
    [SerializeField]
    int foodAmount = 2;

    //in seconds
    public int bleedDamageTime;

    public Light2D attackRadiusLight;
    public override void Start()
    {
        base.Start();
        

        // The attack light matches the attack range so the player sees the reach.
        attackRadiusLight.pointLightOuterRadius = atkRange;
    }
    void EndOfPath(Path p)
    {
        //there are no path errors
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    //calculates path
    public override void PathCalculation()
    {       
        //if player is too far away don't go towards player
        if (path == null)
        {
            Debug.Log("Player is out of range!");
            return;
        }

        //check if target is null
        if (target != null)
        {
            //Configuration for adjusting animation directions
            if (rb.velocity.y != 0 || rb.velocity.x != 0)
            {
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
                isMoving = true;
            }
            
            //checks if current way point is greater than path count because current waypoint is a vector position list
            //and if the distance between target and enemy is less than or equal to atkRange
            //and the player is not hiding
            if (currentWaypoint >= path.vectorPath.Count || Vector2.Distance(enemyGFX.position, target.position) <= atkRange && !PlayerMovement.instance.randySprite.enabled)
            {
                reachedEndOfPath = true;
                return;
            }
            else
            {
                reachedEndOfPath = false;
            }

            //direction for enemy to travel
            Vector2 dir = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized;
            // Force is scaled by frame time so pushing stays steady across frame rates.
            Vector2 force = dir * speed * Time.deltaTime;

            rb.AddForce(force);

            //calculates the distance from current position vs next position
            float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

            //if distance is less than nextWaypointDistance then proceed on to next waypoint
            if (distance < nextWaypointDistance)
            {
                currentWaypoint++;
            }
        }
    }

    public override IEnumerator CheckForTarget()
    {
        yield return null;
        //uses waitTimeValue to determine when to update path

        if (waitTime <= 0)
        {         
            // The first stick wall whose first child is active wins; if none is active the target
            // stays the player.
            for(int i=0; i < StickWallArray.instance.stickWalls.Length; i++)
            {
                if (StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).gameObject.activeSelf)
                {
                    target = StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.transform;
                    break;
                }
                else
                {
                    target = PlayerMovement.instance.randy; ;
                }
            }
            
            //if player is not hiding behind stickwall set second priority target as player
            if (PlayerMovement.instance.randySprite.enabled == false)
            {
                if(Bait.instance != null)
                {
                    target = Bait.instance.transform;
                }
                else
                {
                    //set target to random point far away from player and hedge hog
                    target = walkAwayTrans;
                }                
            }

            // The hedgehog does not chase the player during dialogue.
            if(PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy)
            {
                target = walkAwayTrans;
            }
           

            // resetting time till next update once script runs through condition
            waitTime = 1f;
        }
        else
        {
            // time between update
            waitTime -= Time.fixedDeltaTime;
        }
    }
    //attack player
    public override IEnumerator AttackPlayer()
    {
        yield return null;

        //Detect all enemies in a circle
        Collider2D[] enemiesTohit = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);

        // Cooldown is per overlapping collider, so several hits in range each count it down per
        // call.
        foreach (Collider2D collider in enemiesTohit)
        {
            //check if nextAtkTime starts at attack cooldown and goes down each frame
            if (nextAtkTime <= 0)
            {
                if (collider.GetComponent<PlayerStats>() != null)
                {
                    collider.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                    collider.GetComponent<PlayerStats>().LoseFood(foodAmount);
                    //applies bleed effect to player
                    collider.GetComponent<BleedDamageManager>().ApplyBleedEffect(bleedDamageTime);
                }
                //Kill other enemies
                else if(collider.GetComponent<EnemyStats>() != null)
                {
                    // Other enemies take 45 extra damage so the hedgehog kills them fast.
                    int dmgValue = 45;
                    collider.GetComponent<EnemyStats>().TakeDamage(attackDamage + dmgValue);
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
