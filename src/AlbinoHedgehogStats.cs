/*
 * Handles the albino hedgehog's death: turns off its AI and collider, adds scoreAmount to the
 * score, plays the hit effect, drops a bait pickup and destroys the parent one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbinoHedgeHogStats : EnemyStats
{
    public GameObject baitPickup;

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
        GetComponent<AlbinoHedgeHogAI>().enabled = false;

        GetComponent<Collider2D>().enabled = false;

        // A negative score is raised to zero before the award, so a score of -10 with scoreAmount
        // 5 ends at 5, not -5.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        //invokes particle effect when enemy is killed
        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        //spawns bait pickup upon death
        Instantiate(baitPickup, transform.position, Quaternion.identity);

        Destroy(transform.parent.gameObject, 1f);
        enabled = false;
    }
}
