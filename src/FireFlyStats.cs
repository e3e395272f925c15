/*
 * Firefly health that uses the base damage path but its own death. It awards no score, skips the
 * animator, AI and score steps of EnemyStats.Die, and destroys the object at once.
 */
using UnityEngine;

public class FireFlyStats : EnemyStats
{
    public override void Start()
    {
        base.Start();

        // Set after base.Start, so any value given in the inspector is overwritten with 0.
        scoreAmount = 0;
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
    }

    public override void Die()
    {
        GetComponent<Collider2D>().enabled = false;

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        this.enabled = false;

        // Removal is immediate, with no delay for a death animation.
        Destroy(this.gameObject);
        Debug.Log("FireFly died");
    }
}
