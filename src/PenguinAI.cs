/*
 * A penguin that paths to a randomly chosen flower through a Seeker, pushes its Rigidbody2D toward
 * each waypoint and attacks plants and jellies within reach. UpdatePath repeats every half second
 * from the current position, and EndOfPath keeps successful results and restarts at the first
 * waypoint. FixedUpdate follows the path, picks a target when none is set, and attacks the target
 * or the jellyfish once within atkRange.
 */
using Pathfinding;
using UnityEngine;

public class PenguinAI : MonoBehaviour
{
    /// <summary>
    /// Every penguin overwrites this in Awake, so it holds the last one to wake, which
    /// FindNewTarget compares against.
    /// </summary>
    public static PenguinAI instance;
    public float speed = 200f;
    public float nextWaypointDistance = 3f;
    public int attackDamage = 40;
    public float atkRange = 1.5f;

    Path path;
	/// <summary>
	/// Index into path.vectorPath of the waypoint being steered toward, reset to 0 with each new
	/// path.
	/// </summary>
	int currentWaypoint;
	public bool reachedEndOfPath;

    public Transform enemyGFX;

    public LayerMask attackLayer;
   public Animator enemyAnimator;
   private float nextAtkTime;

   public float startTime;

    public GameObject target;

    private bool isMoving;

    public AudioClip [] audioClip;
    [Range(0f, 1f)]public float audioLevel;
    public AudioSource walkAudio;

    Seeker seeker;
    Rigidbody2D rb;

    public void Awake()
    {
        instance = this;
    }
    void Start()
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();

        InvokeRepeating("UpdatePath", 0f, .5f);
    }

    void UpdatePath()
    {
        if(target != null)
        {
            // Skips the request while the previous one is still running, so path requests never
            // overlap.
            if(seeker.IsDone())
            {
                seeker.StartPath(rb.position, target.transform.position, EndOfPath);
            }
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
        if(path == null)
        {
            return;
        }

        // Nonzero velocity drives the animator's direction parameters and marks the penguin as
        // moving for the next footstep sound.
        if(rb.velocity.y != 0 || rb.velocity.x != 0)
        {
            
            enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
            enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
            isMoving = true;
        }
        

        // Past the last waypoint, the penguin adds no force until a new path arrives.
        if(currentWaypoint >= path.vectorPath.Count)
        {
			reachedEndOfPath = true;
			return;
        }
		else
        {
			reachedEndOfPath = false;
        }

        // The direction is normalised, so the push does not grow with distance. With speed 200 and
        // a 0.02 step, each push is 4.
        Vector2 force = ((Vector2)path.vectorPath[currentWaypoint] - rb.position).normalized * speed * Time.deltaTime;

        rb.AddForce(force);


        float distance = Vector2.Distance(rb.position, path.vectorPath[currentWaypoint]);
        // Advancing once within nextWaypointDistance lets the penguin move on without having to
        // stop on each point.
        if(distance < nextWaypointDistance)
        {
            currentWaypoint++;
        }
    }

    /// <summary>
    /// Plays one random footstep clip at audioLevel, then clears isMoving so the sound waits for
    /// movement to be seen again.
    /// </summary>
    void PlayWalkAudio()
    {
        if(isMoving == true)
        {
            walkAudio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)], audioLevel);
            isMoving = false;
        }
    }
    /// <summary>
    /// Every collider on attackLayer within atkRange of the graphic shares one cooldown. The first
    /// one reached while the cooldown is at zero is hit and resets nextAtkTime to startTime, and
    /// each later one in the same call counts it down by one fixed step.
    /// </summary>
    public void AttackTarget()
   {
       Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(enemyGFX.position, atkRange, attackLayer);

       foreach (Collider2D plant in hitEnemies)
       {
         if(nextAtkTime <= 0)
         {
            enemyAnimator.SetTrigger("Attack");
            if(plant.GetComponent<PlantStats>() != null)
               plant.GetComponent<PlantStats>().TakeDamage(attackDamage);
            if(plant.GetComponent<JellyStats>() != null)
               plant.GetComponent<JellyStats>().TakeDamage(attackDamage);

            nextAtkTime = startTime;

            Debug.Log("We hit " + plant.name);
         }
		 else
         {
             // The cooldown drains only while something is in range, once per overlapping collider
             // per call.
             nextAtkTime -= Time.fixedDeltaTime;
         }
       }

   }

    void FixedUpdate()
    {
       PathCalculation();

       FindNewTarget();

       if(target != null)
        {
            // Distance is measured from the graphic transform, not from the body.
            float dist = Vector2.Distance(enemyGFX.position, target.transform.position);
            if(dist <= atkRange)
            {
                AttackTarget();
            }
            else if(JellyFishAI.instance.enemyGFX != null)
            {
                // When the chosen flower is out of reach, a jellyfish within atkRange becomes the
                // new target, so JellyFishAI.instance must exist.
                float distanceFromJelly = Vector2.Distance(enemyGFX.position, JellyFishAI.instance.enemyGFX.position);
				if(distanceFromJelly <= atkRange)
				{
                    target = JellyFishAI.instance.enemyGFX.gameObject;

					AttackTarget();
				}
            }
            else
            {
                return;
            }

        }
    }

    void FindNewTarget()
    {
        // With integer bounds, Random.Range excludes the upper value, so the first pick can be any
        // index from 0 to the flower count minus one.
        int targetRange = FlowerSpawner.instance.targets.Count;
        // A target is chosen only when none is set, so a penguin keeps its flower until that
        // object is destroyed or cleared.
        if(target == null)
        {
            target = FlowerSpawner.instance.targets[Random.Range(0, targetRange)];

            // Another penguin's target is picked again, from all flowers but the last.
            if(PenguinAI.instance != this && target == PenguinAI.instance.target)
            {
                target = FlowerSpawner.instance.targets[Random.Range(0, (targetRange - 1))];
            }
        }
        
    }
    /// <summary>
    /// Draws the attack radius around the graphic when the penguin is selected, skipping this if no
    /// graphic is assigned.
    /// </summary>
    void OnDrawGizmosSelected()
	{
		if (enemyGFX == null)
			return;

        Gizmos.DrawWireSphere(enemyGFX.position, atkRange);
	}
}
