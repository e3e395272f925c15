/*
 * Enemy stats that enrage the unit after it has lost health and, on death, stop its AI, drop a
 * pickup, destroy its parent after five seconds and add to the score.
 */
using UnityEngine;

public class FrogMonkStats : EnemyStats
{
    public GameObject itemPickUp;

    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        // This reads health from before the current hit is applied. With maxHealth 200, any hit
        // taken at 150 health or less sets Enraged.
        if(currentHealth <= maxHealth - 50 && currentHealth > 0)
        {
            animator.SetBool("Enraged", true);
        }
        base.TakeDamage(damage);   
    }

    public override void Die()
    {
        animator.SetBool("isDead", true);
        GetComponent<FrogMonkAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        Instantiate(itemPickUp, transform.position, Quaternion.identity);

        Destroy(transform.parent.gameObject, 5);

        if(hitEffect != null)
        {
            hitEffect.Play();
        }

        //Triggers when the score is a negative number
        if (GameManager.instance.scoreCount < 0)
        {
            // A negative score is cleared first, so a score of -30 with scoreAmount 10 ends at 10.
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        //Triggers when the score is 0 or a positive number
        else 
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        this.enabled = false;
    }
}
