/*
 * Sends a dung beetle after the first active stick wall, otherwise the player. When the player's
 * sprite is hidden it switches to bait or walkAwayTrans. PathCalculation steers until the target
 * is within atkRange. AttackPlayer then fires the attack animation and sets applyDamage.
 * ApplyDamageEvent deals damage to whatever the target is at that moment and clears the flag, so
 * each attack lands once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class DungBeetleAI : EnemyAI
{
    public bool applyDamage;

    Transform _player;

    public override void Start()
    {
        base.Start();

        _player = PlayerMovement.instance.randy;
    }

    void EndOfPath(Path p)
    {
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

            // Unlike a plain path-end check, the beetle also halts as soon as the target is within
            // atkRange.
            if (currentWaypoint >= path.vectorPath.Count || Vector2.Distance(enemyGFX.position, target.position) <= atkRange)
            {
                reachedEndOfPath = true;
                return;
            }
            else
            {
                reachedEndOfPath = false;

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

    void PlayWalkAudio()
    {
        if (isMoving)
        {
            // Each step sound is a random clip from audioClip at audioLevel.
            walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }

    public override IEnumerator CheckForTarget()
    {
        yield return null;

        // waitTime is lowered by fixedDeltaTime on each call, so targets are re-picked about once
        // per second.
        if (waitTime <= 0)
        {
            // The loop stops at the first wall whose first child is active and targets that
            // child's first child; if none is active the player ends as the target, and an empty
            // array leaves the target unchanged.
            for (int i = 0; i < StickWallArray.instance.stickWalls.Length; i++)
            {
                if (StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).gameObject.activeSelf)
                {
                    target = StickWallArray.instance.stickWalls[i].gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.transform;
                    break;
                }
                else
                {
                    target = PlayerMovement.instance.randy;
                }
            }

            // A hidden player overrides any wall choice, sending the beetle to bait if it exists,
            // otherwise to walkAwayTrans.
            if (_player.GetComponent<SpriteRenderer>().enabled == false)
            {
                if (Bait.instance != null)
                {
                    target = Bait.instance.transform;

                    // Eating starts only once the beetle has reached the bait; EatingAE turns it
                    // off.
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

            waitTime = 1f;
        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }
    }

    public override IEnumerator AttackPlayer()
    {
        yield return null;

        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);

        foreach (Collider2D player in hitPlayer)
        {
            // The cooldown is shared across all colliders found: one hit resets it, and the others
            // count it down.
            if (nextAtkTime <= 0)
            {
                enemyAnimator.SetTrigger("Attack");
                applyDamage = true;
                nextAtkTime = startTime;

                Debug.Log("We hit " + player.name);

                ApplyKnockBackEnemy();

            }
            else
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    public void ApplyDamageEvent()
    {

        // The target is read when the event fires; if it has neither stats component, nothing
        // takes damage but the log still prints and the flag clears.
        Transform attackingTarget = target;

        if (applyDamage)
        {
            if (attackingTarget.GetComponent<PlayerStats>() != null)
            {
                attackingTarget.GetComponent<PlayerStats>().TakeDamage(attackDamage);
            }
            else if (attackingTarget.GetComponent<StickWallStats>() != null)
            {
                attackingTarget.GetComponent<StickWallStats>().TakeDamage(attackDamage);
            }

            Debug.Log("Player takes " + attackDamage + " damage");

            applyDamage = false;
        }
    }

    void ApplyKnockBackEnemy()
    {
        // The push follows the current velocity scaled by knockback, so a stationary beetle gets
        // no push.
        rb.AddForce(new Vector2(rb.velocity.x, rb.velocity.y) * knockback);
    }

    void EatingAE()
    {
        enemyAnimator.SetBool("isEating", false);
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
