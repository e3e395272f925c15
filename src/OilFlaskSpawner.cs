/*
 * Spawns an oil flask half a second after the creature enters this trigger, until its count reaches
 * the limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OilFlaskSpawner : MonoBehaviour
{
    [SerializeField] private GameObject oilFlask;
    [SerializeField] private int maxSpawnCount = 1;
    private int spawnCount;
    
    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.gameObject.GetComponent<OFC_AI>() != null)
        {
            // The count rises only after the delay, so with maxSpawnCount 1 an entry at count 0
            // spawns a flask and the next entry after it destroys the spawner.
            if (spawnCount < maxSpawnCount)
            {
                //If the OFC collides with this object, spawn item etc.
                StartCoroutine(OilFlaskSpawn());
            }
            else if(spawnCount >= maxSpawnCount)
            {
                //Removes this spawner once its spawn limit is reached
                Destroy(gameObject);
            }
        }
    }

    IEnumerator OilFlaskSpawn()
    {
        yield return new WaitForSeconds(.5f);
        
        Instantiate(oilFlask, transform.position, Quaternion.identity);
        spawnCount += 1;
    }
}
