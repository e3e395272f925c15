/*
 * Health, damage and death for an enemy. Start fills health. TakeDamage lowers it and plays hurt
 * effects, or calls Die once it reaches zero. Die stops the AI, collider and physics, adds score,
 * and destroys the parent after a delay or this object at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyStats : MonoBehaviour
{
    public int maxHealth = 100;
    public int currentHealth;
    public int scoreAmount = 1;
    /// <summary>
    /// Must be assigned: TakeDamage ignores all damage while it is null.
    /// </summary>
    public Transform enemy;
    public Animator animator;
    public AudioSource hurtAudio;
    public AudioSource deathAudio;
    public ParticleSystem hitEffect;
    Rigidbody2D rb;

    public virtual void Start()
    {
        currentHealth = maxHealth;
        if(GetComponent<Rigidbody2D>() != null) 
        {
            rb = GetComponent<Rigidbody2D>();
        }
    }

    public virtual void TakeDamage(int damage) 
    {
        if(enemy != null)
        {
            currentHealth -= damage;
            //Play hurt animation

            if(animator != null) 
            {
                animator.SetTrigger("Hurt");    
            }

            // With 100 health and 40 damage, health goes 60, then 20, then -20, and the third hit
            // kills.
            if(currentHealth <= 0)
            {
                if (deathAudio != null)
                {
                    deathAudio.Play();
                }
                Die();
            }
            else 
            {
                if(hitEffect != null)
                {
                     hitEffect.Play();
                }

                if(hurtAudio != null)
                {
                    hurtAudio.Play();
                }
            }
        }
    }

    /// <summary>
    /// Meant for an animation event; it destroys the parent only after Die has set isDead.
    /// </summary>
    void AnimationEvent()
    {
        if(animator != null && animator.GetBool("isDead"))
        {   
            Destroy(transform.parent.gameObject);
        }
    }

    public virtual void Die()
    {
        if(animator != null) 
        {
            animator.SetBool("isDead", true);
        }

        if(GetComponent<EnemyAI>() != null)
        {
            GetComponent<EnemyAI>().enabled = false;
        }

        GetComponent<Collider2D>().enabled = false;

        // A negative score is first raised to 0, so this kill counts from zero.
        if(GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        else 
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        if (rb != null)
        {
            // A static body stops the corpse from being pushed or moving.
            rb.bodyType = RigidbodyType2D.Static;
        }

        if(hitEffect != null)
        {
            hitEffect.Play();
        }

        if (this.transform.parent != null && this.transform.parent.gameObject != null)
        {
            // With a parent, the whole parent goes after 5 s, leaving time for the death
            // animation; otherwise this object goes at once.
            Destroy(this.transform.parent.gameObject, 5f);
        }
        else
        {
            Destroy(this.gameObject);
        }
        this.enabled = false;
    }
}
