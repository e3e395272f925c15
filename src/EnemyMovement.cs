/*
 * Trigger zone that slows enemies inside it. Entering adds the EnemyAI to the list and scales each
 * listed enemy still at full speed. Leaving restores originalSpeed and removes the enemy from the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public List<EnemyAI> enemies = new List<EnemyAI>();
    /// <summary>
    /// Multiplier on speed, so lower values slow more and 0 stops the enemy.
    /// </summary>
    [Range(0,0.9f)]
    [SerializeField] float speedReduction = 0.1f;

    private float originalSpeed;

    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        SpeedReduction(ref hitInfo);
    }

    void OnTriggerExit2D(Collider2D hitInfo)
    {
        if (hitInfo.GetComponent<EnemyAI>() != null) 
        {
            SpeedOriginal(ref hitInfo);
        }
    }

    void SpeedOriginal(ref Collider2D hit)
    {
        EnemyAI enemyHit = hit.GetComponent<EnemyAI>();
        if (enemyHit != null) 
        {
            enemyHit.speed = enemyHit.originalSpeed;
            enemies.Remove(enemyHit);
        }
    }

    void SpeedReduction(ref Collider2D hit)
    {
        EnemyAI enemyHit = hit.GetComponent<EnemyAI>();
        // The Contains check keeps an enemy that re-enters from being listed twice.
        if (enemyHit != null && !enemies.Contains(enemyHit)) 
        {
            enemies.Add(enemyHit);
        }

        for (int i = 0; i < enemies.Count; i++)
        {
            EnemyAI enemy = enemies[i];
            // Only enemies at full speed are scaled, so a second entry does not shrink speed
            // again.
            if (enemy != null && enemy.speed == enemy.originalSpeed) 
            {
                // With the default speedReduction of 0.1, speed 200 becomes 20.
                enemy.speed *= speedReduction;
            }
        }
         
    }

    void DestroyGameObject()
    {
        Destroy(this.gameObject);
    }
}
