/*
 * Jellyfish that hunts targets drawn from FireFlySpawner's list. Start asks the Seeker for a path
 * to the current target every half second, and EndOfPath stores each good result. FixedUpdate
 * pushes the rigidbody along that path, picks a target when none is set, and attacks when the
 * target is in range. Attacks hit fireflies, penguins or the player, with a cooldown that only
 * counts down while something is in range.
 */
using UnityEngine;
using Pathfinding;

public class JellyFishAI : MonoBehaviour
{
    public float speed = 200;
    public float nextWaypointDistance = 3;
    public int attackDamage = 40;
    public float atkRange = 1.5f;

    Path path;
    int currentWaypoint = 0;
    public bool reachedEndOfPath = false;
    public Transform enemyGFX;
    public LayerMask fireFlyLayer;
    public Animator enemyAnimator; 

    private float nextAtkTime;
    public float startTime;

    public AudioManager audioManager;
    

    public float lifeTime;
    public GameObject target;

    Seeker seeker;
    Rigidbody2D rb;

    /// <summary>
    /// Each jellyfish overwrites this in Awake, so it refers to the last one awakened.
    /// </summary>
    public static JellyFishAI instance;

    #region useful functions.

    public void Awake()
    {
        instance = this;
    }
    #endregion

    void Start()
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();

        // The string must match the method name for InvokeRepeating to find it. The first call
        // runs immediately and then repeats every 0.5 s.
        InvokeRepeating("UpdatePath", 0f, .5f);
    }
    #region Behaviour

    private void UpdatePath()
    {
        if (target != null)
        {
            if (seeker.IsDone())
            {
                seeker.StartPath(rb.position, target.transform.position, EndOfPath);
            }
        }

    }

    private void EndOfPath(Path p)
    {
        // A failed search keeps the old path; a new path restarts from its first waypoint.
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    /// <summary>
    /// Runs each physics step from FixedUpdate, where Time.deltaTime equals the fixed step. With
    /// speed 200 and a 0.02 s step, each push along the path is a force of 4.
    /// </summary>
    private void PathCalculation()
    {
        //If there is no path, then do nothing
        if (path == null)
        {
            return;
        }

        if (rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
        }

        //If there are no more waypoints, then reached the end of a given PathfindingEngine.
        if (currentWaypoint >= path.vectorPath.Count)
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
        Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

        //Add force to the enemy
        rb.AddForce(direction);

        //Checks if the current waypoint is close enough to the next waypoint.
        //If so then, we add 1 so we increments the value and goes to the next waypoint.
        float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);
        // Waypoints closer than nextWaypointDistance (3 by default) count as reached, so the
        // jellyfish moves on before touching them.
        if (distance < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }

    public void AttackFireFly()
    {
        Collider2D[] targetFireFly = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, fireFlyLayer);
        // The cooldown is checked and decremented once per overlapping collider, so two targets in
        // range count it down twice as fast. With startTime 1 and a 0.02 s step, one target allows
        // an attack about every 50 steps.
        foreach (Collider2D fireFly in targetFireFly)
        {
            if (nextAtkTime <= 0)
            {
                // Each collider takes damage through only the first of FireFlyStats, PenguinStats
                // or PlayerStats it carries, checked in that order.
                enemyAnimator.SetTrigger("Attack");

                //Deals damage to the targets in range of the jellyfish

                if(fireFly.GetComponent<FireFlyStats>() != null)
                {
                    fireFly.GetComponent<FireFlyStats>().TakeDamage(attackDamage);
                }
                else if (fireFly.GetComponent<PenguinStats>() != null)
                {
                    fireFly.GetComponent<PenguinStats>().TakeDamage(attackDamage);
                }
                else if (fireFly.GetComponent<PlayerStats>() != null)
                {
                    fireFly.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                }

                nextAtkTime = startTime;
            }
            else
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    private void FixedUpdate()
    {
        PathCalculation();

        FindNewTarget();

        if (target != null)
        {
            float distToFF = Vector2.Distance(enemyGFX.position, target.transform.position);
            // Attacks only when the chosen target itself is within atkRange of enemyGFX.
            // AttackFireFly then scans the whole circle on fireFlyLayer.
            if (distToFF <= atkRange)
            {
                AttackFireFly();
            }
        }
        else
        {
            return;
        }
    }

    private void FindNewTarget()
    {
        int targetNum = FireFlySpawner.instance.targets.Count;
        if (target == null)
        {  
            // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1
            // can be chosen. A null entry falls back to any object tagged FireFly.
            target = FireFlySpawner.instance.targets[Random.Range(0, targetNum)];
            if (target == null)
            {
                target = GameObject.FindWithTag("FireFly");
            }
        }
    }
    #endregion

    #region Gizmos

    private void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
        {
            return;
        }

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
    }

    #endregion
}
