/*
 * An EnemyStats that uses the base start and damage handling and simply destroys its GameObject on
 * death.
 */
using UnityEngine;

public class IceGolemHeadStats : EnemyStats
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
