/*
 * Melee enemy whose hit is split over its attack animation. AttackPlayer starts the animation and
 * sets isAttacking. DamageEvent, run from the animation, damages the current target and applies
 * prone. Targets are chosen once a second using waitTime. When the player is hidden the frog
 * follows bait and plays an eating animation once it reaches the end of its path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class FrogMonkAI : EnemyAI
{
    /// <summary>
    /// Passed to ProneManager on each landed hit.
    /// </summary>
    public int proneTime = 10;

    /// <summary>
    /// Set when an attack animation starts and cleared by DamageEvent, so each swing deals damage
    /// at most once.
    /// </summary>
    bool isAttacking;

    void EndOfPath(Path p) 
    {
        //If there's no error - run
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
            walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }

    public override IEnumerator CheckForTarget() 
    {
        yield return null;

        // With waitTime 1 and a 0.02 s step, about 50 runs pass between target choices.
        if (waitTime <= 0)
        {
            for (int i = 0; i < StickWallArray.instance.stickWalls.Length; i++)
            {
                //IF ANY OF THE STICK WALLS ARE TRUE
                if (StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).gameObject.activeSelf)
                {
                    target = StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.transform;
                    break;

                }

                // Reached after each inactive wall, so the player is the target unless an active
                // wall broke the loop.
                target = PlayerMovement.instance.randy;
            }

            if (PlayerMovement.instance.randySprite.enabled == false)
            {
                if (Bait.instance != null)
                {
                    target = Bait.instance.transform;
                    // Eating starts only when the path to the bait is finished.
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

            //WALK AWAY WHEN ACTIVATED
            if (PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy)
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

    /// <summary>
    /// Unlike the base version this deals no damage; it only starts the swing and sets the
    /// cooldown.
    /// </summary>
    public override IEnumerator AttackPlayer() 
    {
        yield return null;
        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);
        foreach (Collider2D player in hitPlayer)
        {    
            if (nextAtkTime <= 0) 
            {
                enemyAnimator.SetTrigger("Attack");
                isAttacking = true;
                nextAtkTime = startTime;
                Debug.Log("We hit " + player.name); 
            }
            else 
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    void DamageEvent() 
    {
        // Damage goes to whatever is the target when the event fires, not to the collider that was
        // in range.
        Transform attackingTarget = target;
        if (isAttacking) 
        {
            if (attackingTarget.GetComponent<PlayerStats>() != null) 
            {
                attackingTarget.GetComponent<PlayerStats>().TakeDamage(attackDamage);
            }

            // Prone is applied whether or not the target has PlayerStats.
            if(ProneManager.instance != null)
            {
                ProneManager.instance.ApplyEffect(proneTime);
            }
            

            isAttacking = false;
        }
    }

    /// <summary>
    /// Animation event that ends eating so the animator can leave that state.
    /// </summary>
    void EatingAE() 
    {
        enemyAnimator.SetBool("isEating", false);
    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null) 
            return;

        // Shows the attack radius in the editor when the object is selected.
        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
    }
}
