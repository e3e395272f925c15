/*
 * On death the polar bear plays its death animation and hit effect, turns off its AI and collider
 * and destroys its own object after five seconds; start and damage use EnemyStats unchanged.
 */
using UnityEngine;

public class PolarBearStats : EnemyStats
{
    // Start is called before the first frame update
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
        //Disable the enemy
        GetComponent<PolarBearAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        Destroy(gameObject, 5f);
        this.enabled = false;
    }
}
