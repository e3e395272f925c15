/*
 * When the player enters the trigger, spawns the potion effect after half a second, up to
 * maxSpawnCount times, and removes the spawner on a later entry.
 */
using System.Collections;
using UnityEngine;

public class HealthPotionSpawner: MonoBehaviour
{

    [SerializeField] int maxSpawnCount = 1;
    [SerializeField] GameObject healthPotionSpawnEffect; 
    int spawnCount;

    void OnTriggerEnter2D(Collider2D collider2D)
    {

        if (collider2D.gameObject.GetComponent<PlayerMovement>() != null )
        {
            if(spawnCount < maxSpawnCount)
            {
                StartCoroutine(PotionSpawn());
            } 
            
            // The spawner removes itself on a later entry once the count has reached the limit.
            if(spawnCount >= maxSpawnCount)
            {
                Destroy(gameObject);
            }
        }
    }

    IEnumerator PotionSpawn()
    {
      
        yield return new WaitForSeconds(0.5f);
        Instantiate(healthPotionSpawnEffect, transform.position, Quaternion.identity);
        // The count rises only after the delay, once the effect has been created.
        spawnCount++; 
    }
}
