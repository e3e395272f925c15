/*
 * A shrub that catches fire once when the player's animator has torchUsed set and the player is
 * within checkRadius, spawning spawnLength enemies at that moment. Start sets the attached
 * Light2D's outer radius to checkRadius, so the lit area matches the trigger range.
 * DeathAnimationEvent removes the parent object when called.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class ShrubTrigger : MonoBehaviour
{
    private int parentTransScaleAmount = 3;
    Animator animator;

    public int spawnLength;
    public GameObject enemyPrefab;

    public Light2D light;

    [SerializeField] private float checkRadius;

    bool isBurning = false;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>(); 
        light.pointLightOuterRadius = checkRadius;
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerMovement.instance != null)
        {
            if (PlayerMovement.instance.animator.GetBool("torchUsed") && Vector2.Distance(PlayerMovement.instance.randy.position, transform.position) < checkRadius && !isBurning)
            {
                animator.SetTrigger("Burn");
                for(int i = 0; i < spawnLength; i++){
                    Instantiate(enemyPrefab, transform.position, transform.rotation);
                }
                // isBurning keeps the burn and the spawns from repeating on later frames.
                isBurning = true;
            }
        }
    }

    void DeathAnimationEvent()
    {
        Destroy(transform.parent.gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, checkRadius);
    }
}
