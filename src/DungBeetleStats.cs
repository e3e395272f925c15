/*
 * Gives the dung beetle health and a death routine. At or below stageTransitionAmount while still
 * alive it switches to the Limp animation. On death it sets isDead, turns off its AI and collider,
 * drops a chest, plays the hit effect and adds score. DeathAnimationEvent then removes the parent.
 */
using UnityEngine;

public class DungBeetleStats : EnemyStats
{
    public GameObject chestPrefab;

    [SerializeField]
    int stageTransitionAmount;

    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);

        // With stageTransitionAmount 30, health 25 sets Limp; at zero, death handling applies
        // instead, and Limp is never reset here.
        if (currentHealth <= stageTransitionAmount && currentHealth > 0)
        {
            animator.SetBool("Limp", true);
        }
    }

    public override void Die()
    {
        // Death animation
        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }

        GetComponent<DungBeetleAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        Instantiate(chestPrefab, transform.position, transform.rotation);

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        // Score Handling
        if (GameManager.instance.scoreCount < 0)
        {
            // A negative score becomes zero before scoreAmount is added.
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;

        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }
    }

    void DeathAnimationEvent()
    {
        // Unlike the slug, this destroys the parent whenever the event runs, without checking
        // isDead.
        Destroy(transform.parent.gameObject);
    }
}
