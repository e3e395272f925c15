/*
 * Handles the small snail's death: it sets the animator's death flag, turns off its AI and
 * collider, destroys the parent object at once and disables this component.
 */
using UnityEngine;

public class SnailBabyStats : EnemyStats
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
        animator.SetBool("isDead", true);

        GetComponent<SnailBabyAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        Destroy(transform.parent.gameObject);

        this.enabled = false;
    }
}
