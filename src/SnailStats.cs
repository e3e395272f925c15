/*
 * Adds a snail's death handling on top of EnemyStats. It sets the death animation, turns off its
 * AI and collider, plays the hit effect if one is assigned, drops a teleport item where it died,
 * adds its score and schedules its parent object for removal.
 */
using UnityEngine;

public class SnailStats : EnemyStats
{
    [SerializeField]
    private GameObject slimeTeleportItem;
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
        animator.SetBool("isDead", true);

        GetComponent<SnailAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        Instantiate(slimeTeleportItem, transform.position, Quaternion.identity);

        // A negative total is reset to zero before this kill's points are added; for example, -30
        // with scoreAmount 10 ends at 10, not -20.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }


        // The parent is kept for 5 s, so the death animation and effect can still play.
        Destroy(transform.parent.gameObject, 5f);
    }
}
