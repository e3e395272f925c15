/*
 * A melee EnemyAI whose attack is split between code and animation: AttackPlayer triggers the
 * Attack animation, marks isAttacking and pushes the snail, and the animation's DamageEvent
 * applies the damage later. Damage lands only if the target is still within atkRange at that
 * moment, after which isAttacking is cleared so one swing damages once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnailAI : EnemyAI
{
    bool isAttacking = false;

    void EndOfPath(Pathfinding.Path p)
    {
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
            walkAudio.PlayOneShot(audioClip[UnityEngine.Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }

    //Same attack, but calls a damage event in animation
    public override IEnumerator AttackPlayer()
    {
        yield return null;

        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);

        foreach (Collider2D player in hitPlayer)
        {
            if (nextAtkTime <= 0)
            {
                //Enables a damage event in the animation.
                enemyAnimator.SetTrigger("Attack");

                isAttacking = true;

                Debug.Log("We hit " + player.name);

                ApplyForceToEnemy();
                
                // The cooldown restarts only after a swing, and each collider found while it runs
                // drains it by one physics step.
                nextAtkTime = startTime;
                
            }
            else
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    void ApplyForceToEnemy()
    {
        // Force follows the current velocity scaled by knockback, so a still snail gets no push;
        // velocity (1, 0) with knockback 5 adds (5, 0).
        rb.AddForce(new Vector2(rb.velocity.x, rb.velocity.y) * knockback);
    }

    public int bleedAmount = 1;
    //Event for an attack, called from the animation.
    public void DamageEvent()
    {
        Transform player = target;

        if (isAttacking && Vector2.Distance(transform.position, target.position) <= atkRange)
        {
            if (player.GetComponent<PlayerStats>() != null)
            {
                player.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                // A hit on a PlayerStats target also applies bleedAmount through
                // BleedDamageManager.
                BleedDamageManager.instance.ApplyBleedEffect(bleedAmount);
            }

            if(player.GetComponent<StickWallStats>() != null)
            {
                player.GetComponent<StickWallStats>().TakeDamage(attackDamage);
            }

            isAttacking = false;
        }
    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
            return;

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
    }
}
