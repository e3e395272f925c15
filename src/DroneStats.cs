/*
 * Gives the drone health and a death routine. Dying fires the Death animation, turns off DroneAI
 * and the collider, plays death audio and the hit effect, and spawns an explosion.
 * AnimationEventDStats damages the player by explosionDamage if randy is within explosionRadius at
 * the moment it runs.
 */
using UnityEngine;

public class DroneStats : EnemyStats
{
    public float explosionRadius;
    public int explosionDamage;
    public GameObject explosionPrefab;

    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
    }

    /// <summary>
    /// Leaves five seconds for the death animation, whose event deals the explosion damage, before
    /// the parent is removed.
    /// </summary>
    public override void Die()
    {
        animator.SetTrigger("Death");
        GetComponent<DroneAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        deathAudio.Play();

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        Instantiate(explosionPrefab, transform.position, transform.rotation);

        Destroy(transform.parent.gameObject, 5f);
    }

    void AnimationEventDStats()
    {
        if (PlayerMovement.instance != null)
        {
            // Distance is measured from the drone to randy at event time, not at the moment of
            // death.
            if (Vector2.Distance(transform.position, PlayerMovement.instance.randy.position) <= explosionRadius)
            {
                PlayerStats.instance.TakeDamage(explosionDamage);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        // The gizmo shows explosionRadius, the reach of the death-event damage.
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
