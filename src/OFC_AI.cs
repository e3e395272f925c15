/*
 * Drives a pathfinding creature that moves between a rock target and its home position, and
 * switches to the player when the player comes within lookRadius. Every half second UpdatePath
 * asks the Seeker for a path from an offset start point, EndOfPath stores the result, and each
 * physics step PathCalculation pushes the rigidbody toward the current waypoint and feeds the
 * velocity to the animator. Reaching the end starts PETimer or TravelBackTimer, once per arrival.
 * Their isWalking and isEating flags are read by DetermineTarget whenever the waitTime countdown
 * expires, giving the cycle rock, eat, home, rock.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Light2D = UnityEngine.Experimental.Rendering.Universal.Light2D;

public class OFC_AI : MonoBehaviour
{
    private Path path;
    private int currentWaypoint;
    public bool reachedEndOfPath;


    public Transform enemyGFX;
    public Animator enemyAnimator;
    private bool isMoving;
    public AudioSource walkingAudio;
    public Light2D attackRangeLight;
    public float speed = 200f;
    public float nextWaypointDistance = 0.3f;
    Rigidbody2D rbPlayer;
    public float lookRadius = 1f;
    public float stoppingDistance = 1f;
    public float retreatDistance = 1f;
    
    float lookRange = 1f;
    public float offset = 2f;

    Transform target;

    Animator playerAnimator;

    Seeker seeker;
    Rigidbody2D rb;

    public Transform rockTarget;
    public Transform originalPosition;
    private bool isWalking;
    private bool isEating;
    private float waitTime;
    public float startWaitTime;

    private Vector2 pathStart;
    private Transform reachedTarget;
    
    [SerializeField] private ParticleSystem eatingEffect;

    // Start is called before the first frame update
    void Start()
    {
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody2D>();
        
        //Determines which object the OFC finds highest priority and takes initiative accordingly
        target = rockTarget;

        playerAnimator = PlayerMovement.instance.animator;
        rbPlayer = PlayerMovement.instance.rb;
        
        //Calls the UpdatePath method on a repeating timer
        InvokeRepeating("UpdatePath", 0f, .5f);

        //Sets the light range to match the OFC's sight
        lookRange = lookRadius;
        // The light's outer radius copies lookRadius, so the glow shows how far the creature
        // notices the player.
        attackRangeLight.pointLightOuterRadius = lookRange;

        waitTime = startWaitTime;
    }

    void UpdatePath()
    {
        //Sets the path's start point from the OFC's position plus the vertical offset
        pathStart = new Vector2(rb.position.x, rb.position.y + offset);

        //Starts the Path on the condition that seeker's job is finished
        if (seeker.IsDone())
        {
            // While the Seeker is busy the request is skipped, so a slow search delays the next
            // path instead of queueing another.
            seeker.StartPath(pathStart, target.position, EndOfPath);
        }
    }

    void EndOfPath(Path p)
    {
        //Manages the Path by setting a waypoint node at the target destination
        if (!p.error)
        {
            // Failed paths are dropped, and the previous path and waypoint index stay in use.
            path = p;
            currentWaypoint = 0;
        }
    }

    void PathCalculation()
    {
        //Stops here while no path has been calculated yet
        if (path == null)
        {
            Debug.Log("Player is out of range!");
            return;
        }

        //Determines OFC's movement so they follow the waypoints in the right order and rate
        if (target != null)
        {
            if (rb.velocity.y != 0 || rb.velocity.x != 0)
            {
                isMoving = true;
                enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);

                if (rbPlayer != null)
                {

                    // Within retreatDistance of the player the animator gets the negated velocity,
                    // so the sprite faces opposite to its movement.
                    if (Vector2.Distance(rbPlayer.position, rb.position) <= retreatDistance)
                    {
                        enemyAnimator.SetFloat("PathSetAnimY", -rb.velocity.y);
                        enemyAnimator.SetFloat("PathSetAnimX", -rb.velocity.x);
                    }
                    
                    else if(Vector2.Distance(enemyGFX.position, target.position) > lookRadius && target == rockTarget)
                    {
                        enemyAnimator.SetFloat("PathSetAnimY", rb.velocity.y);
                        enemyAnimator.SetFloat("PathSetAnimX", rb.velocity.x);
                    }
                   
                }
                
                
            }
            
            //Manages how the OFC traverses its waypoints
            if (currentWaypoint >= path.vectorPath.Count ||
                Vector2.Distance(target.position, rb.position) <= stoppingDistance && Vector2.Distance(target.position, rb.position) > retreatDistance)
            {
                // This point is reached when the waypoints run out, or when the target distance is
                // above retreatDistance and at most stoppingDistance, because && binds tighter
                // than ||. With both distances at the default of 1 that band is empty, so only
                // running out of waypoints ends the path.
                reachedEndOfPath = true;
                
                //If the OFC has reached its target on this condition, then timers are played
                if (target == rockTarget && reachedTarget != target)
                {
                    StartCoroutine(PETimer());
                }
                
                if (target == originalPosition && reachedTarget != target)
                {
                    StartCoroutine(TravelBackTimer());
                }
                reachedTarget = target;

                // When the target is the player and lies outside lookRadius, the animation
                // parameters are zeroed so the sprite idles.
                if (Vector2.Distance(enemyGFX.position, target.position) > lookRadius && target == PlayerMovement.instance.randy)
                {
                    
                    enemyAnimator.SetFloat("PathSetAnimY", 0f);
                    enemyAnimator.SetFloat("PathSetAnimX", 0f);
                }
                return;
            }
            else
            {
                reachedEndOfPath = false;
            }

            // The direction runs from the body's current offset point, where its path starts, to
            // the current waypoint.
            pathStart = new Vector2(rb.position.x, rb.position.y + offset);
            Vector2 direction = ((Vector2)path.vectorPath[currentWaypoint] - pathStart).normalized;
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with speed 200 and a
            // 0.02 second step each push is a force of 4.
            Vector2 force = direction * speed * Time.deltaTime;

            //Allows the OFC to traverse its destination
            rb.AddForce(force);

           
            
            // Advancing also measures from the body's current offset point.
            if (Vector2.Distance(pathStart, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
            {
                currentWaypoint++;
            }
        }
    }

    /// <summary>
    /// Plays the walking sound once per detected movement and clears isMoving, so the next play
    /// waits until PathCalculation sees a non-zero velocity again.
    /// </summary>
    void PlayMovementAudioEvent()
    {
        //Controls audio event
        if (isMoving == true)
        {
            //Plays audio source for the OFC movement
            walkingAudio.Play();
            isMoving = false;
        }
    }
    
    /// <summary>
    /// The eating trigger and particles fire at once; the flags that make DetermineTarget choose
    /// the home position change one second later.
    /// </summary>
    private IEnumerator PETimer()
    {
        if (reachedEndOfPath == true && target == rockTarget)
        {
            //Plays the eating particle effect
            for (int i = 0; i < 3; i++)
            {
                eatingEffect.Play();
            }
            
            //Plays animation of eating the "petrol" item.
            enemyAnimator.SetTrigger("Eating");
        }
        
        yield return new WaitForSeconds(1f);
        isWalking = false;
        isEating = true;
    }

    private IEnumerator TravelBackTimer()
    {
        // The creature waits 20 seconds at home before its flags send it back toward the rock.
        yield return new WaitForSeconds(20);
        isWalking = true;
        isEating = false;
    }
    
    void FixedUpdate()
    {
        //Fixed update calls the methods as a frame rate independent base to predict timings between frames
        PathCalculation();
        
        
        // The countdown is reset from startWaitTime before DetermineTarget runs, so a new value
        // set there applies only from the following cycle. With startWaitTime 15, choosing the
        // rock still waits 15 seconds before the next check, and 5 after that.
        if (waitTime <= 0)
        {
            //Calls the DetermineTarget method every time the OFCs waitTime reaches 0
            waitTime = startWaitTime;
            DetermineTarget();
            
        }
        else
        {
            waitTime -= Time.deltaTime;
        }
    }
    
    void DetermineTarget()
    {
        // The player check comes first and so overrides the rock and home cycle. With both flags
        // false, as at start, no branch matches and the target stays rockTarget.
        if (PlayerMovement.instance != null)
        {
            //If player enters the OFC's EYESIGHT condition then the OFC takes highest priority and AGGRESSES the player
            if (Vector2.Distance(transform.position, PlayerMovement.instance.randy.position) <= lookRadius)
            {
                target = PlayerMovement.instance.randy;
            }
            else if (isWalking == true && isEating == false)
            {
                target = rockTarget;
                
                //Resets the wait time to a smaller value so the value doesn't match the timer wait for establishing the OFC's next action
                startWaitTime = 5;
            }

            else if(isWalking == false && isEating == true)
            {
                target = originalPosition;
                
                //This parameter is changed so the OFC travels away from the petrol plot and doesn't constantly go straight to it
                startWaitTime = 15;
            }

        }

    }

    void OnDrawGizmosSelected()
    {
        //Draws the attack radius
        if (enemyGFX == null)
        {
            return;
        }
        // lookRange only copies lookRadius in Start, so outside play mode this ring shows its
        // default of 1.
        Gizmos.DrawWireSphere(enemyGFX.position, lookRange);
        Gizmos.DrawWireSphere(enemyGFX.position,stoppingDistance);
        Gizmos.DrawWireSphere(enemyGFX.position,retreatDistance);
        Gizmos.DrawWireSphere(enemyGFX.position, lookRadius);
    }
}
