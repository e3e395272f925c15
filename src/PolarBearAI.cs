/*
 * An A* enemy that hunts objects tagged Penguin and turns on the player once the player comes
 * within lookRadius. Start schedules UpdatePath every half second, which requests a path only
 * while a target exists, and EndOfPath keeps successful paths. Each physics step moves along the
 * path, fills an empty target through FindNewTarget, and calls AttackTarget either when the target
 * is within atkRange or after switching to a nearby player. AttackTarget damages PenguinStats and
 * PlayerStats found in a circle on attackLayer, paced by a shared cooldown.
 */
using UnityEngine;
using Pathfinding;

public class PolarBearAI : MonoBehaviour
{
    public float speed = 200f;
    public float nextWaypointDistance = 3f;
    public int attackDamage = 40;
    public float atkRange = 1.5f;

    Path path;
    int currentWaypoint = 0;
    public bool reachedEndOfPath = false;
    public Transform enemyGFX;
    public LayerMask attackLayer;
    public Animator enemyAnimator;

    /// <summary>
    /// Cooldown in seconds; it starts at zero, so the first attack fires at once.
    /// </summary>
    private float nextAtkTime;
    public float startTime;

    public GameObject target;

    public static PolarBearAI instance;
    public float lookRadius;

    Seeker seeker;
    Rigidbody2D rb;

    public void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();

        InvokeRepeating("UpdatePath", 0f, 0.5f);
    }

    void UpdatePath()
    {
        if(target != null)
        {
            if(seeker.IsDone())
                seeker.StartPath(rb.position, target.transform.position, EndOfPath);
        }
    }

    void EndOfPath(Path p)
    {
        if(!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    void PathCalculation()
    {
        if (path == null)
        {
            return;
        }

        //Velocity for animation
        if (rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
        }

        // Unlike the other walkers this stops only at the end of the path, with no stopping band
        // around the target.
        if (currentWaypoint >= path.vectorPath.Count)
        {
            reachedEndOfPath = true;
            return;
        }
        else
        {
            reachedEndOfPath = false;
        }

        // With speed 200 and a 0.02 s physics step the push has magnitude 4.
        Vector2 force = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

        rb.AddForce(force);

        float dist = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);

        if (dist < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }

    public void AttackTarget()
    {
        Collider2D[] hitEnemy = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, attackLayer);

        foreach (Collider2D enemy in hitEnemy)
        {
            // The cooldown is checked per collider, so with two colliders in range it drains twice
            // per step, and a hit on the first resets it before the second is checked.
            if (nextAtkTime <= 0)
            {
                enemyAnimator.SetTrigger("Attack");

                if (enemy.GetComponent<PenguinStats>() != null)
                {
                    enemy.GetComponent<PenguinStats>().TakeDamage(attackDamage);
                }

                if (enemy.GetComponent<PlayerStats>() != null)
                {
                    enemy.GetComponent<PlayerStats>().TakeDamage(attackDamage);
                }

                nextAtkTime = startTime;
                Debug.Log("We hit " + enemy.name);
            }
            else
            {
                nextAtkTime -= Time.fixedDeltaTime;
            }
        }
    }

    void FixedUpdate()
    {
        PathCalculation();

        FindNewTarget();

        if (target != null)
        {
            if(Vector2.Distance(enemyGFX.position, target.transform.position) <= atkRange)
            {
                AttackTarget();
            }else if(PlayerMovement.instance.randy != null)
            {
                // The player is chased only when the current target is out of atkRange and the
                // player is within lookRadius; the target then switches permanently to the player.
                if(Vector2.Distance(enemyGFX.position, PlayerMovement.instance.randy.position) <= lookRadius)
                {
                    target = PlayerMovement.instance.randy.gameObject;
                    AttackTarget();
                }
            }
        }
        else
        {
            return;
        }
    }

    void FindNewTarget()
    {
        int targetCount = PenguinSpawner.instance.targets.Count;

        if (target == null)
        {
            // Runs only while the target is empty, so a living target is kept.
            target = GameObject.FindWithTag("Penguin");

            // For the bear held in instance this compares its own field with itself, so it always
            // matches and a random spawner entry replaces the tagged penguin whenever the list is
            // non-empty.
            if (target == instance.target && targetCount != 0)
            {
                target = PenguinSpawner.instance.targets[UnityEngine.Random.Range(0, targetCount)];
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        if (enemyGFX == null)
            return;

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
        Gizmos.DrawWireSphere(enemyGFX.position, lookRadius);
    }
}
