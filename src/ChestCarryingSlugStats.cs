/*
 * Gives the chest-carrying slug health and a death routine. On death it sets isDead, turns off its
 * AI and box collider, and drops chestPrefab in place. It then adds score with negative totals
 * clamped to zero. DeathAnimationEvent destroys the parent once isDead is set.
 */
using UnityEngine;

public class ChestCarryingSlugStats : EnemyStats
{
    public GameObject chestPrefab;

    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
    }

    public override void Die()
    {
        // Death animation
        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }

        GetComponent<ChestCarryingSlugAI>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;

        Instantiate(chestPrefab, transform.position, transform.rotation);

        // Score Handling
        if (GameManager.instance.scoreCount < 0)
        {
            // A negative score becomes zero before scoreAmount is added, so -5 plus 10 ends at 10.
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;

        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        if (hitEffect != null)
        {
            hitEffect.Play();
        }
    }

    void DeathAnimationEvent()
    {
        // If this event runs before Die has set isDead, the parent stays.
        if (animator.GetBool("isDead"))
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
