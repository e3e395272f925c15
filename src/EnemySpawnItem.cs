/*
 * Pickup that spawns copies of an enemy prefab once a Player-tagged collider enters it, then
 * removes itself.
 */
using UnityEngine;

public class EnemySpawnItem : MonoBehaviour
{
    public GameObject enemy;
    public Transform enemyPos;
    float repeatRate = 1f;

    private void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.gameObject.tag == "Player") 
        {
            // Each Player entry starts its own repeating spawn, first after 0.5 s and then every
            // repeatRate seconds.
            InvokeRepeating("EnemySpawner", 0.5f, repeatRate);
            Debug.Log("Spawning");
        }
        else 
        {
            Debug.Log("gay");            
        }
    }

    void EnemySpawner() 
    {
        //Spawn Enemy when player walks through
        Instantiate(enemy, enemyPos.position, enemyPos.rotation);
        // The first call schedules this object's removal 3 s later, which ends the repeats, so
        // with repeatRate 1 only a few enemies come out.
        Destroy(gameObject, 3f);
    }

}
