/*
 * Golem enemy stats. On death it plays the death animation, stops GolemAI and its collider, drops
 * a pickup and adds to the score, while removing the parent object is left to an animation event.
 */
using UnityEngine;

public class GolemStats : EnemyStats
{
    public GameObject itemPickUp;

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
        this.GetComponent<GolemAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        Instantiate(itemPickUp, transform.position, transform.rotation);

        if(hitEffect != null)
        {
            hitEffect.Play();
        }

        //Triggers when the score is a negative number
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        //Triggers when the score is 0 or a positive number
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }
    }

    /// <summary>
    /// Only a call made after Die has set isDead destroys the parent object; earlier calls do
    /// nothing.
    /// </summary>
    private void DeathAnimationEvent()
    {
        if (animator.GetBool("isDead") == true)
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
