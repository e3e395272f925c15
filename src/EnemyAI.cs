/*
 * Moves a 2D enemy toward a target along paths from the Pathfinding Seeker, picks that target
 * again and again, and hurts colliders in reach. Start caches components, aims at the player and
 * replans every half second. EndOfPath stores each path that comes back without error. FixedUpdate
 * first pushes the Rigidbody2D along the stored path, then starts a target check, then starts an
 * attack when the target is within atkRange. These steps share target, path, currentWaypoint and
 * nextAtkTime.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public float speed = 200f;
    public float nextWaypointDistance = 0.3f;

    public int attackDamage = 40;
    public float atkRange = 1.5f;
    public float knockback = 200f;
    public float waitTime = 1f;

    /// <summary>
    /// Copied from speed in Start; EnemyMovement restores speed from it and compares against it to
    /// tell whether an enemy is already slowed.
    /// </summary>
    public float originalSpeed;

    public Path path;
    public int currentWaypoint;
    public bool reachedEndOfPath;

    public Transform enemyGFX;
    public LayerMask playerLayer;
    public Animator enemyAnimator;
    public float stoppingDistance;
    public float nextAtkTime;
    /// <summary>
    /// Reset value for the attack cooldown; nextAtkTime counts down from it.
    /// </summary>
    public float startTime;

    public Transform target;

    public Seeker seeker;
    public Rigidbody2D rb;
    public bool isMoving;
    public AudioClip[] audioClip;
    [Range(0f,1f)]public float audioLevel;
    public AudioSource walkAudio;

    AnimatorClipInfo[] currentClipInfo;

    public Transform player;
    public Transform walkAwayTrans;

    //Singleton
    public static EnemyAI instance;

    /// <summary>
    /// Each enemy overwrites the static, so with several enemies it points at whichever woke last.
    /// </summary>
    public void Awake() 
    {
        instance = this;    
    }

    public virtual void Start() 
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();
        target = PlayerMovement.instance.randy;
        player = PlayerMovement.instance.randy;

        // The first hit also waits out a full cooldown.
        nextAtkTime = startTime;
        // With atkRange 1.5 this is 2.25; inside that distance PathCalculation applies only a
        // tenth of the force.
        stoppingDistance = atkRange * 1.5f;

        originalSpeed = speed;

        // Requests start at once and repeat every 0.5 s; UpdatePath skips a request while the
        // Seeker is still busy.
        InvokeRepeating("UpdatePath", 0f, 0.5f);
    }

    public virtual void UpdatePath() 
    {
        //Create path
        if (seeker.IsDone() && target != null)
            seeker.StartPath(rb.position, target.position, EndOfPath);
    }

    /// <summary>
    /// A path with an error is dropped, and the previous path and waypoint index stay in use.
    /// </summary>
    public void EndOfPath(Path p) 
    {
        //If there's no error - run
        if (!p.error) 
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    public virtual void PathCalculation()
    {
        if (path == null) 
        {
            // path stays null until the first successful callback, so no force is applied before
            // then.
            Debug.Log("Player is out of range!");
            return;
        }

        if (target != null) 
        {
            if (rb.velocity.y != 0f || rb.velocity.x != 0f) 
            {
                // Animator floats change only while the body moves, so the last facing is kept
                // when it stops; isMoving is cleared again by PlayWalkAudio.
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
                isMoving = true;
            }
            //If reachhed end of path - stop pathing
            if (currentWaypoint >= path.vectorPath.Count) 
            {
                // Once the index passes the last waypoint no force is applied until a new path
                // resets the index to 0.
                reachedEndOfPath = true;
                return;
            }
            else 
            {
                reachedEndOfPath = false;
            }

            Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized;
            // Called from FixedUpdate, so deltaTime is the fixed step: speed 200 at a 0.02 s step
            // gives a force of 4 per step.
            Vector2 force = direction * speed * Time.deltaTime;

            if (Vector2.Distance(transform.position, target.position) <= stoppingDistance) 
            {
                rb.AddForce(force / 10);
            }
            else 
            {
                rb.AddForce(force);
            }

            float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

            // With the default 0.3, the enemy moves on to the next waypoint once it is within 0.3
            // units of the current one.
            if (distance < nextWaypointDistance) 
            {
                currentWaypoint++;
            }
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

    /// <summary>
    /// FixedUpdate starts one of these every step, so each run decides the target one second after
    /// the step that started it.
    /// </summary>
    public virtual IEnumerator CheckForTarget() 
    {
        yield return new WaitForSeconds(1f);

        // Priority goes first to the first stick wall whose first child is active, aiming at that
        // child's first child; otherwise the player. With no walls the target is left as it was.
        for (int i = 0; i < StickWallArray.instance.stickWalls.Length; i++)
        {
            //IF ANY OF THE STICK WALLS ARE TRUE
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
        if (player != null) 
        {
            // A hidden player sprite sends the enemy after the bait if there is one, and otherwise
            // away.
            if (player.GetComponent<SpriteRenderer>().enabled == false) 
            {
                if (Bait.instance != null) 
                {
                    target = Bait.instance.transform;
                }
                else 
                {
                    target = walkAwayTrans;
                }
            }

            //WALK AWAY WHEN ACTIVATED
            if ((enemyGFX.GetComponent<Collider2D>().IsTouchingLayers(playerLayer) && target == PlayerMovement.instance.randy && player.GetComponent<SpriteRenderer>().enabled == true) || PlayerMovement.instance.animator.GetBool("DialogueDisplayed"))
            {
                // Retreat while touching the player layer as the visible player is the target, or
                // while dialogue is shown.
                target = walkAwayTrans;
            }
            else if (player.GetComponent<SpriteRenderer>().enabled == true && Vector2.Distance(transform.position, PlayerMovement.instance.randy.position) > atkRange && !PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == walkAwayTrans && player.GetComponent<SpriteRenderer>().enabled == true)
            {
                // Come back to the player only when retreating, the player is visible and beyond
                // atkRange, and no dialogue is shown.
                target = PlayerMovement.instance.randy;
            }
        }
    }

    /// <summary>
    /// Counts the cooldown down by one fixed step for each collider in range. With startTime 1, a
    /// 0.02 s step and one collider, a hit lands about every 50 in-range steps. It damages
    /// PlayerStats and StickWallStats alike.
    /// </summary>
    public virtual IEnumerator AttackPlayer() 
    {
        yield return null;
        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, playerLayer);
        foreach (Collider2D player in hitPlayer)
        {    
            if (nextAtkTime <= 0) 
            {
                enemyAnimator.SetTrigger("Attack");
                nextAtkTime = startTime;
                Debug.Log("We hit " + player.name);

                if (player.GetComponent<PlayerStats>() != null) 
                {
                    player.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                }

                if (player.GetComponent<StickWallStats>() != null) 
                {
                    player.GetComponent<StickWallStats>().TakeDamage(attackDamage);
                }
            }
            else 
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    public virtual void FixedUpdate() 
    {
        PathCalculation();
        StartCoroutine(CheckForTarget());
        if (target != null) 
        {
            if (Vector2.Distance(enemyGFX.position, target.position) <= atkRange) 
            {
                StartCoroutine(AttackPlayer());
            }   
        }

        // A target that has gone missing is replaced by the walk-away point for the next step.
        if (target == null) 
        {
            target = walkAwayTrans;
        }
    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null) 
            return;

        // Draws the attack radius in the editor when the object is selected.
        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
    }
}
