/*
 * Adds the wizard's death handling on top of EnemyStats. It turns off its AI and collider, drops
 * an item pick-up, adds its score, plays the hit effect if one is assigned, removes its parent
 * after 5 s and disables this component.
 */
using UnityEngine;

public class WizStats : EnemyStats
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

        GetComponent<WizAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        //Drop item
        Instantiate(itemPickUp, transform.position, transform.rotation);

        

        // A negative score is reset to zero before the points are added; for example, -15 with
        // scoreAmount 25 ends at 25.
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

        Destroy(transform.parent.gameObject, 5f);

        this.enabled = false;
    }
}
