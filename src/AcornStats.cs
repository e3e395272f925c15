using UnityEngine;
using UnityEngine.UI;

public class AcornStats : EnemyStats
{
    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
    }

    /// <summary>
    /// Plays death, disables AI and collider, then drops the parent after 5 seconds so the
    /// animation can play.
    /// </summary>
    public override void Die()
    {
        animator.SetBool("isDead", true);
        //allows player to pass object and remove trigger of AI script
        GetComponent<AcornKnightAI>().enabled = false;

        //removes trigger so player can pass through
        GetComponent<Collider2D>().enabled = false;

        //destroy entire parent (Acorn Knight) after 5 seconds 
        Destroy(transform.parent.gameObject, 5f);

        //removes health script
        enabled = false;

        // Negative scores are reset to zero before the kill score is added, e.g. -10 with
        // scoreAmount 5 gives 5.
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
