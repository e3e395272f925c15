/*
 * On death the mushroom disables its collider, spawns the knight prefab at its own position and
 * rotation when one is set, plays the hit effect and removes itself after five seconds.
 */
using UnityEngine;

public class GlowingMushroomStats : EnemyStats
{
    public GameObject mushroomKnightPrefab;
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
        GetComponent<Collider2D>().enabled = false;
        if (mushroomKnightPrefab != null)
        {
            Instantiate(mushroomKnightPrefab, transform.position, transform.rotation);
        }

        if(hitEffect != null)
        {
            hitEffect.Play();
        }

        Destroy(gameObject, 5);
    }
}
