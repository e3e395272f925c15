/*
 * Handles the llama's death: it starts the death animation if an animator exists, turns off its AI
 * and collider, destroys its parent object after five seconds and adds its score.
 */
using UnityEngine;

public class LlamaStats : EnemyStats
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
        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }

        //Disable the enemy
        GetComponent<LlamaAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        //Parent destroyed after delay time
        Destroy(transform.parent.gameObject, 5f);
        this.enabled = false;

        // A negative total is reset to zero first, so for example -10 with scoreAmount 5 ends at
        // 5.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;

            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }
    }
}
