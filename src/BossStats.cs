/*
 * A boss that ignores damage while invulnerable, and each hit that lands makes it invulnerable
 * again. On death it spawns an optional dialogue sprite, activates the exit and removes itself.
 */
using UnityEngine;

public class BossStats : EnemyStats
{
    public bool isInvulnerable = true;
    public GameObject dialougueSprite;

    public GameObject exit;

    public override void TakeDamage(int damage)
    {
        if(!isInvulnerable)
        {
            base.TakeDamage(damage);
            // Only one hit counts per vulnerable window, so something must clear the flag again
            // before the next hit takes effect.
            isInvulnerable = true;
        }
    }
    public override void Die()
    {
        if(dialougueSprite != null)
        {
            Instantiate(dialougueSprite, transform.position, Quaternion.identity);
        }

        exit.SetActive(true);

        Destroy(gameObject);
    }
}
