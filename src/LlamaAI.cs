/*
 * Moves an enemy toward the player along A* paths and spits projectiles at the player when close.
 * Start caches the player's transform, animator and Rigidbody2D from PlayerMovement.instance and
 * schedules UpdatePath every half second. Each finished path arrives through EndOfPath, which
 * replaces the stored path and restarts at its first waypoint. Every physics step, PathCalculation
 * pushes the body toward the current waypoint, and Spit runs when the enemy graphics are within
 * atkRange of the player. Awake puts the component in the static instance, so the last one to wake
 * is the one held there.
 */
using Pathfinding;
using UnityEngine;

/// <summary>
/// Chases the player along A* paths and spits a projectile at the player's position when within
/// atkRange.
/// </summary>
public class LlamaAI : MonoBehaviour
{
    public float speed = 200f;
    public float nextWaypointDistance = 3f;
    public float atkRange = 1.5f;

    public float stoppingDistance = 1f;
    public float retreatDistance = 1f;

    private Path path;
    private int currentWaypoint = 0;
    public bool reachedEndOfPath = false;
    public Transform enemyGFX;
    public Animator enemyAnimator;

    /// <summary>
    /// Seconds left before the next spit; it starts at zero, so the first spit in range fires at
    /// once.
    /// </summary>
    private float timeBtWShots;
    public float startTimeBtWShots;
    public GameObject projectile;
    private Rigidbody2D rbPlayer;

    public static LlamaAI instance;
    public Vector2 shootingDirection;
    private Transform target;

    private Animator playerAnimator;

    Seeker seeker;
    Rigidbody2D rb;

    public AudioManager audioManager;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();
        target = PlayerMovement.instance.randy;
        playerAnimator = PlayerMovement.instance.animator;
        rbPlayer = PlayerMovement.instance.rb;
        InvokeRepeating("UpdatePath", 0f, 0.5f);
    }

    void UpdatePath()
    {
        // Only one path request runs at a time; ticks that land while the seeker is busy are
        // skipped until the next half-second call.
        if (seeker.IsDone())
            seeker.StartPath(rb.position, target.position, EndOfPath);
    }

    void EndOfPath(Path p)
    {
        // A failed path is ignored, so the enemy keeps following its previous path.
        if(!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    void PathCalculation()
    {
        // Path stays null until the first successful EndOfPath callback, so early physics steps do
        // nothing here.
        if (path == null)
        {
            Debug.Log("Player is out of range!");
            return;
        }

        //Velocity for animation
        if (rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);

            // Inside retreatDistance the animation values are negated, so the graphics face
            // opposite to the movement.
            if (Vector2.Distance(rbPlayer.position, rb.position) <= retreatDistance)
            {
                enemyAnimator.SetFloat("PathSetAnimY", -rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", -rb.velocity.x);
            }
        }


        //Moves towards the player
        if (currentWaypoint >= path.vectorPath.Count || Vector2.Distance(rbPlayer.position, rb.position) <= stoppingDistance && Vector2.Distance(rbPlayer.position, rb.position) > retreatDistance)
        {
            // && binds before ||, so movement stops when the path is used up or when the player is
            // farther than retreatDistance but within stoppingDistance; with both at their default
            // of 1 that band is empty.
            reachedEndOfPath = true;
            return;
        }
        else
        {
            reachedEndOfPath = false;
        }

        // The push scales with the step time: with speed 200 and a 0.02 s physics step the force
        // has magnitude 4.
        Vector2 force = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

        rb.AddForce(force);

        float dist = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

        // The waypoint counts as reached within nextWaypointDistance (3 by default), not only on
        // exact arrival.
        if (dist < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }

  
    void Spit()
    {
        if(timeBtWShots <= 0)
        {
            enemyAnimator.SetTrigger("Attack");
            // Stores the player position, not a direction, as the spit's aim point.
            shootingDirection = new Vector2(rbPlayer.position.x, rbPlayer.position.y);
            timeBtWShots = startTimeBtWShots;
            // The spawned SpitProjectile receives the stored player position as its target.
            Instantiate(projectile, transform.position, transform.rotation).GetComponent<SpitProjectile>().target = shootingDirection;
        }
        else
        {
            // Spit only runs from FixedUpdate, where Time.deltaTime is the physics step, so the
            // cooldown drains only while the player stays in range.
            timeBtWShots -= Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
     
        PathCalculation();

        if (target != null)
        {
            // Range is measured from the graphics transform, not from the Rigidbody2D.
            if(Vector2.Distance(enemyGFX.position, target.position) <= atkRange)
            {
                Spit();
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
        Gizmos.DrawWireSphere(enemyGFX.position, retreatDistance);
    }
}
