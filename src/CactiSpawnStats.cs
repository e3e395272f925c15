/*
 * Gives the cactus spawn health that can multiply it. A hit that leaves it alive clones
 * enemyPrefab spawnLength times, but only when the player's attack cooldown is exactly zero. On
 * death it stops its AI and collider, plays effects, adds score and removes its parent after one
 * second.
 */
using UnityEngine;

public class CactiSpawnStats : EnemyStats
{
    public GameObject enemyPrefab;
    public int spawnLength;
    
    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);

        // The killing blow spawns nothing, because currentHealth is no longer above zero.
        if (currentHealth > 0)
        {
            if (PlayerCombat.instance.nextAtkTime == 0)
            {
                for (int i = 0; i < spawnLength; i++)
                {
                    Instantiate(enemyPrefab, transform.position, Quaternion.identity);
                }
            }          
        }
    }

    public override void Die()
    {
        // Death animation
        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }

        GetComponent<CactiSpawnAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        // The one-second delay leaves the isDead animation time to play before the parent goes.
        Destroy(transform.parent.gameObject, 1);
        // Score Handling
        if (GameManager.instance.scoreCount < 0)
        {
            // A negative score is reset to zero before the reward is added, so -5 with scoreAmount
            // 10 ends at 10, not 5.
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;

        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        // Disable the enemy
        this.enabled = false;
    }
}
