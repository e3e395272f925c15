/*
 * Steers a small enemy toward the player's character with A* pathfinding and removes it when it
 * touches the player. Start caches the Seeker and Rigidbody2D, reads the target from
 * PlayerMovement.instance, and asks for a new path every half second. EndOfPath keeps each path
 * that has no error and restarts waypoint tracking at its first point. FixedUpdate then pushes the
 * body toward the current waypoint and moves on to the next one once it is close enough. Touching
 * a collider that has PlayerStats deals damage, starts a bleed and destroys the parent object.
 */
using Pathfinding;
using UnityEngine;

public class SnailBabyAI : MonoBehaviour
{
    public float speed = 200f;

    /// <summary>
    /// Radius within which the current waypoint counts as reached, so the index moves on to the
    /// next waypoint.
    /// </summary>
    public float nextWaypointDistance = 3f;

    private Path path;
    private int currentWaypoint;
    public bool reachedEndOfPath;

    public int attackDamage = 40;
    public int bleedAmount = 2;

    public LayerMask playerLayer;

    public Animator enemyAnimator;
    public float lifeTime;
    private Transform target;

    private Seeker seeker;
    private Rigidbody2D rb;

    /// <summary>
    /// Each Awake overwrites this, so with several snails alive it points to whichever one woke
    /// last.
    /// </summary>
    public static SnailBabyAI instance;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();
        // The target is read once at Start, so PlayerMovement.instance must already be set by
        // then.
        target = PlayerMovement.instance.randy;

        // UpdatePath is invoked by its string name, so renaming the method would stop path updates
        // without any compile error.
        InvokeRepeating("UpdatePath", 0f, 0.5f);
    }

    private void UpdatePath()
    {
        // A new request is skipped while the previous one is still being computed.
        if (seeker.IsDone() && target != null)
        {
            seeker.StartPath(rb.position, target.position, EndOfPath);
        }
    }

    private void EndOfPath(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    private void PathCalculation()
    {

        if (path == null)
        {
            return;
        }

        if (target != null)
        {
            // The direction parameters change only while the body moves, so a snail that has
            // stopped keeps its last facing.
            if (rb.velocity.y != 0 || rb.velocity.x != 0)
            {
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
            }

            if (currentWaypoint >= path.vectorPath.Count)
            {
                reachedEndOfPath = true;
                return;
            }
            else
            {
                reachedEndOfPath = false;
            }
            //Pathing Direction
            Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized;
            // Inside FixedUpdate, Time.deltaTime is the fixed step; for example, speed 200 with a
            // 0.02 s step gives a force of 4 along the direction.
            Vector2 force = direction * speed * Time.deltaTime;
            rb.AddForce(force);


            float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

            if (distance < nextWaypointDistance)
            {
                currentWaypoint++;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        PlayerStats player = other.GetComponent<PlayerStats>();


        if (player != null)
        {
            player.TakeDamage(attackDamage);
            BleedDamageManager.instance.ApplyBleedEffect(bleedAmount);
            Debug.Log("Player is hit!");
            // The parent object is destroyed, not just this one, after a 0.1 s delay.
            Destroy(this.gameObject.transform.parent.gameObject, 0.1f);
        }
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            PathCalculation();
        }
    }
}
