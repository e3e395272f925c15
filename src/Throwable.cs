using UnityEngine;

/// <summary>
/// The player's thrown weapon: PlayerCombat sets it flying, it damages the first EnemyStats it
/// touches and is removed; a miss is removed after lifeTime.
/// </summary>
public class Throwable : MonoBehaviour
{
    public int damage = 20;
    public float lifeTime = 2f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        EnemyStats enemy = hit.GetComponent<EnemyStats>();

        if (enemy != null)
        {
            enemy.TakeDamage(damage);
            Destroy(gameObject);
        }
    }
}
