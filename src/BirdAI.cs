using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Nest that warns when the player is within lookRadius and drops random enemies when within
/// spawnDistance.
/// </summary>
public class BirdAI : MonoBehaviour
{
    //used to modify aggoRadius into game
    public float lookRadius;
    public float spawnDistance;

    public Transform[] spawnPoints;
    public GameObject[] enemies;
    public Transform spawnPoint;
    public AudioSource alarmAudio;
    public Animator animator;

    private Transform target;

    public float startAttackTime;
    private float attackTime;

    public Light2D attackRadiusLight;
    // Start is called before the first frame update
    void Start()
    {
        target = PlayerMovement.instance.randy;
        animator = GetComponent<Animator>();
        attackTime = startAttackTime;
        attackRadiusLight.pointLightOuterRadius = spawnDistance;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerMovement.instance != null)
        {
            //checks if player is close to nest
            if (Vector2.Distance(transform.position, target.position) <= lookRadius && Vector2.Distance(transform.position, target.position) > spawnDistance)
            {
                animator.SetTrigger("Alarm");
            }

            //Drop animals
            if (Vector2.Distance(transform.position,target.position) <= spawnDistance)
            {
                StartCoroutine(SpawnEnemy());            
            }
        }
        
    }

    //spawns enemies at a set distance (timer)
    IEnumerator SpawnEnemy()
    {
        if (attackTime <= 0)
        {
            spawnPoint = spawnPoints[Random.Range(0,spawnPoints.Length)];
            animator.SetTrigger("Alarm");
            alarmAudio.Play();
            Instantiate(enemies[Random.Range(0,enemies.Length)], spawnPoint.position, spawnPoint.rotation);

            attackTime = startAttackTime;
        }
        else
        {
            attackTime -= Time.deltaTime;
        }
        yield return null;
       
    }


    //used to show radius
    private void OnDrawGizmosSelected()
    {
        //draw looking radius
        Gizmos.DrawWireSphere(transform.position, lookRadius);

        //spawn radius
        Gizmos.DrawWireSphere(transform.position, spawnDistance);
    }
}
