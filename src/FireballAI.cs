/*
 * Pathing enemy that behaves like a homing projectile. It uses the base path following and checks
 * targets once a second using waitTime. On touching a PlayerStats it deals damage, applies bleed
 * and destroys itself. It never calls the base attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class FireballAI : EnemyAI
{
    public float lifeTime;
    public AudioManager audioManager;
    public int bleedTime;

    void EndOfPath(Path p) 
    {
        //If there's no error - run
        if (!p.error) 
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    void OnTriggerEnter2D(Collider2D other) 
    {
        PlayerStats player = other.GetComponent<PlayerStats>();

        if (player != null) 
        {
            // A hit object needs a BleedDamageManager alongside its PlayerStats.
            player.TakeDamage(attackDamage);
            // The bleed is applied to the player that was hit.
            player.GetComponent<BleedDamageManager>().ApplyBleedEffect(bleedTime);

            Debug.Log("Player is hit!");
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Started every fixed step, but only the run that sees waitTime at or below zero picks a
    /// target; others just count down.
    /// </summary>
    public override IEnumerator CheckForTarget() 
    {
        yield return null;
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

                // The target is reset to the player after each wall that fails the check, so it
                // ends on the player unless the loop broke on an active wall.
                target = PlayerMovement.instance.randy;
            }

            //WALK AWAY WHEN ACTIVATED
            if (PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy)
            {
                target = walkAwayTrans;
            }

            // With a 0.02 s step, about 50 runs pass before the next choice.
            waitTime = 1f;
        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }

    }

    public override void FixedUpdate() 
    {
        PathCalculation();
        StartCoroutine(CheckForTarget());

        if (target != null) 
        {
            // Called every step with a target; the earliest scheduled destroy wins, so the
            // fireball lasts lifeTime after its first step with a target.
            Destroy(this.gameObject, lifeTime);
        }
    }
}
