/*
 * Keeps the base enemy start and damage handling, but destroys the wraith's object as soon as it
 * dies.
 */
using UnityEngine;

public class WraithStats : EnemyStats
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
