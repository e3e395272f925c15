/*
 * Adds the squirrel's death handling on top of EnemyStats. It turns off its AI and collider, drops
 * a leather pick-up, plays the hit effect if one is assigned, adds its score, removes its parent
 * after 5 s and disables this component.
 */
using UnityEngine;

public class SquirrelStats : EnemyStats
{
    public GameObject leatherPickUp;
    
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

        GetComponent<SquirrelAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        //drop item
        Instantiate(leatherPickUp, transform.position, transform.rotation);

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        

        // A negative score is reset to zero before the points are added; for example, -5 with
        // scoreAmount 20 ends at 20.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        Destroy(transform.parent.gameObject, 5f);

        this.enabled = false;
    }
}
