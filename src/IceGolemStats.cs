/*
 * Ice golem stats. Death plays the death animation, stops IceGolemAI and the collider, adds to the
 * score with a negative total cleared to zero first, and sets isDead.
 */
using UnityEngine;

public class IceGolemStats : EnemyStats
{
    bool isDead;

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
        GetComponent<IceGolemAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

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

        if (hitEffect != null)
        {
            hitEffect.Play();
        }
        isDead = true;
    }

    /// <summary>
    /// Meant to be triggered from an animation. It destroys the parent object only once Die has set
    /// isDead, so earlier calls do nothing.
    /// </summary>
    private void AnimationEvent()
    {
        if (isDead)
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
