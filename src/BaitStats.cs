/*
 * Bait takes damage like an enemy, but its death just destroys it, with no score or drops.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaitStats : EnemyStats
{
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
        Destroy(gameObject);
    }
}
