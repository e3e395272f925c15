/*
 * Spawns an item at its first child when the player is within spawnRadius, but only after the
 * player has been away long enough for the wait timer to run out. The light's outer radius is set
 * to match that range.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class FruitSpawner : MonoBehaviour
{
    [SerializeField] GameObject spawnItem;
    [SerializeField] float spawnRadius = 1f;
    [SerializeField] float startSpawnWaitTime = 5f;
    float spawnWaitTime;
    [SerializeField] Light2D light;
    [SerializeField] Transform spawnPoint;

    void Start()
    {
        light.pointLightOuterRadius = spawnRadius;
        spawnWaitTime = startSpawnWaitTime;
        // The first child replaces any spawnPoint assigned in the inspector.
        spawnPoint = transform.GetChild(0);

    }

    void Update()
    {
        if(PlayerMovement.instance != null)
        {
            if(Vector2.Distance(PlayerMovement.instance.randy.position, transform.position) <= spawnRadius)
            {
                if(spawnWaitTime <= 0)
                {
                    Instantiate(spawnItem, spawnPoint.position, Quaternion.identity);
                    spawnWaitTime = startSpawnWaitTime;
                }
            }
            else if (Vector2.Distance(PlayerMovement.instance.randy.position, transform.position) > spawnRadius)
            {
                // The timer counts down only while the player is outside the radius. With a 5
                // second wait, the player must be away for 5 seconds before each spawn, including
                // the first, so standing inside never spawns twice in a row.
                spawnWaitTime -= Time.deltaTime;
            }
        }    
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, spawnRadius);
    }
}
