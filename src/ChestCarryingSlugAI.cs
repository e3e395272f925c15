/*
 * Moves a slug back and forth between a tree and its start point, and sends it after a visible
 * player within lookRadius. FixedUpdate steers along the path on every tick and calls
 * DetermineTarget whenever waitTime runs out. It also spawns buff snails while the visible player
 * is within atkRange. Reaching the tree starts PETimer, which after one second sets the eating
 * flag, so the next retarget sends the slug home. Reaching home starts TravelBackTimer, which
 * after 20 seconds sets the walking flag and turns it back toward the tree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class ChestCarryingSlugAI : EnemyAI
{
    public float lookRadius = 1f;

    public float retreatDistance = 1f;

    public float meleeRange = 1f;

    private float timeBtWSpawn;
    public float startTimeBtWSpawn;
    public GameObject buffSnailPrefab;
    public AudioSource walkingAudio;
    public UnityEngine.Experimental.Rendering.Universal.Light2D attackRangeLight;
    /// <summary>
    /// snailCount only ever grows, so no more than five buff snails come from one slug.
    /// </summary>
    int maxSnailSpawn = 5;
    public Transform treeTarget;
    public Transform originalPosition;
    [SerializeField]
    ParticleSystem eatingEffect;

    private bool isWalking;
    private bool isEating;

    public float startWaitTime;

    private AnimatorClipInfo[] currentClipInfo;

    Transform _player;
    int snailCount = 0;
    /// <summary>
    /// Holds the target last arrived at, so each arrival timer starts once per arrival.
    /// </summary>
    Transform reachedTarget;

    public override void Start()
    {
        base.Start();

        _player = PlayerMovement.instance.randy;

        // The slug starts out heading for the tree, and atkRange is tied to lookRadius so the
        // chase radius and the spawning radius are the same.
        target = treeTarget;

        atkRange = lookRadius;

        attackRangeLight.pointLightOuterRadius = atkRange;

        waitTime = startWaitTime;

        // Clip info is read only here, so the idle-clip check in PathCalculation compares against
        // the clip that was playing at start.
        currentClipInfo = enemyAnimator.GetCurrentAnimatorClipInfo(0);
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
                isMoving = true;
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
            }
            else
            {
                // isMoving is cleared only when the slug is stationary and the captured clip is
                // the idle one.
                if (currentClipInfo[0].clip.name == "ChestCarryingSlugIdle")
                {
                    isMoving = false;
                }
            }

            if (currentWaypoint >= path.vectorPath.Count)
            {
                reachedEndOfPath = true;

                // Reaching the tree starts eating; reaching the start point starts the 20 second
                // wait before walking again. Each starts once per arrival, not on every tick spent
                // at the end of the path.
                if (target == treeTarget && reachedTarget != target)
                {
                    StartCoroutine(PETimer());
                }

                if (target == originalPosition && reachedTarget != target)
                {
                    StartCoroutine(TravelBackTimer());
                }
                // Set after both checks, so a change of target (tree to home) lets the other timer
                // start on the next arrival.
                reachedTarget = target;

                return;
            }
            else
            {
                reachedEndOfPath = false;

                // Speed goes to the animator only while waypoints remain.
                enemyAnimator.SetFloat("Speed", speed);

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

    void PlayMovementAudioEvent()
    {
        // When called, this plays the walking sound once per time PathCalculation saw movement,
        // then clears the flag.
        if (isMoving)
        {
            walkingAudio.Play();
            isMoving = false;
        }
    }

    IEnumerator PETimer()
    {
        // The eating effect plays only if the path is finished and the slug is within 1 unit of
        // the tree.
        if (reachedEndOfPath)
        {
            if (Vector2.Distance(transform.position, treeTarget.position) <= 1f)
            {
                for (int i = 0; i < 3; i++)
                {
                    eatingEffect.Play();
                }
            }
        }

        yield return new WaitForSeconds(1f);

        isWalking = false;
        isEating = true;
    }

    IEnumerator TravelBackTimer()
    {
        yield return new WaitForSeconds(20f);

        isWalking = true;
        isEating = false;
    }

    void SpawnBuffSnail()
    {
        // The countdown runs only while this is called, that is while the player is close and
        // visible; a startTimeBtWSpawn of 3 gives about one snail per 3 seconds of exposure, up to
        // five.
        if (timeBtWSpawn <= 0 && snailCount < maxSnailSpawn)
        {
            enemyAnimator.SetTrigger("Attack");

            timeBtWSpawn = startTimeBtWSpawn;

            Instantiate(buffSnailPrefab, transform.position, Quaternion.identity);

            snailCount += 1;
        }
        else
        {
            timeBtWSpawn -= Time.deltaTime;
        }
    }

    public override void FixedUpdate()
    {
        PathCalculation();

        if (waitTime <= 0)
        {
            // waitTime reloads before DetermineTarget may change startWaitTime, so a new interval
            // (5 s toward the tree, 15 s toward home) applies from the following cycle.
            waitTime = startWaitTime;

            DetermineTarget();

        }
        else
        {
            waitTime -= Time.fixedDeltaTime;
        }

        if (_player != null)
        {
            // Snails spawn only while the player's sprite is enabled, so a hidden player in range
            // triggers nothing.
            if (Vector2.Distance(enemyGFX.position, _player.position) <= atkRange && _player.GetComponent<SpriteRenderer>().enabled == true)
            {
                SpawnBuffSnail();
            }
        }
    }

    void DetermineTarget()
    {
        if (PlayerMovement.instance != null)
        {
            // A visible player within lookRadius takes priority; otherwise the walking and eating
            // flags choose tree or home, and a player who is hidden or out of range sends it home.
            if (Vector2.Distance(transform.position, _player.position) <= lookRadius && _player.GetComponent<SpriteRenderer>().enabled == true)
            {
                // A visible player within lookRadius outranks the walking and eating flags.
                target = _player;
            }
            else if (isWalking == true && !isEating && target != _player)
            {
                target = treeTarget;
                startWaitTime = 5f;
            }
            else if (isWalking == false && isEating && target != _player)
            {
                target = originalPosition;
                startWaitTime = 15;
            }
            else if (_player.GetComponent<SpriteRenderer>().enabled == false || target == _player)
            {
                target = originalPosition;
            }

            // While dialogue is displayed, a chase on the player is swapped for walkAwayTrans.
            if (PlayerMovement.instance.animator.GetBool("DialogueDisplayed") && target == PlayerMovement.instance.randy)
            {
                target = walkAwayTrans;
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
        Gizmos.DrawWireSphere(enemyGFX.position, stoppingDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, retreatDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, lookRadius);
    }
}
