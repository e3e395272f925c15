/*
 * Acorn projectile stats that keep the base start and damage handling but only destroy the object
 * on death.
 */
using UnityEngine;

public class AcornProjectileStats : EnemyStats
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
