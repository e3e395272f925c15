/*
 * Spawns spawnLength enemy prefabs here when the player enters while the animator's torchUsed flag
 * is set.
 */
using UnityEngine;

public class AlbinoHedgeTrigger : MonoBehaviour
{
    public int spawnLength;
    public GameObject enemyPrefab;

    private void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if (hitInfo.GetComponent<PlayerMovement>() != null && PlayerMovement.instance.animator.GetBool("torchUsed"))
        {
            for (int i = 0; i < spawnLength; i++)
            {
                Instantiate(enemyPrefab, transform.position, transform.rotation);
            }
            // Turning off the collider stops later entries from spawning more enemies.
            GetComponent<CircleCollider2D>().enabled = false;
        }
    }

 

}
