/*
 * Handles zombie health and death. Damage that leaves health at or below enragedHealthValue while
 * still alive sets the Enraged flag. Death shows the dead state, stops the AI and collider, drops
 * the pickup and adds score, and an animation event later destroys the parent object.
 */
using UnityEngine;

public class ZombieStats : EnemyStats
{
    [SerializeField] int enragedHealthValue;
    [SerializeField] public GameObject itemPickup;

    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);

        // For example, with enragedHealthValue 20, health 25 hit for 10 leaves 15 and enrages, but
        // a hit down to 0 does not.
        if (currentHealth <= enragedHealthValue && currentHealth > 0)
        {
            animator.SetBool("Enraged", true);
        }

    }

    public override void Die()
    {
        animator.SetBool("isDead", true);
        GetComponent<ZombieAI>().enabled = false;
        Instantiate(itemPickup, transform.position, transform.rotation);
        GetComponent<CapsuleCollider2D>().enabled = false;
     
        // A negative score is reset to zero before adding, so a kill from a negative score leaves
        // exactly scoreAmount.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        if (hitEffect != null)
        {
            hitEffect.Play();
        }


    }

    void AnimationEvent()
    {
        // Destroys the parent object, not just this one, and only once isDead is set, so the same
        // event in other animations does nothing.
        if (animator.GetBool("isDead"))
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
