/*
 * Jellyfish stats. Death plays the death animation, stops the collider and JellyFishAI, plays the
 * hit effect, removes the object after five seconds and disables this component; no score is
 * added.
 */
using UnityEngine;

public class JellyStats : EnemyStats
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
        GetComponent<Collider2D>().enabled = false;
        GetComponent<JellyFishAI>().enabled = false;
        if (hitEffect != null)
        {
            hitEffect.Play();
        }
        Destroy(gameObject, 5);
        this.enabled = false;
    }
}
