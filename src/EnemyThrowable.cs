/*
 * Thrown object that hurts a PlayerStats it touches. On any trigger contact it schedules its own
 * removal 2 s later, so it can still hit during that time.
 */
using UnityEngine;

public class EnemyThrowable : MonoBehaviour
{
    public int damage = 20;

    void OnTriggerEnter2D(Collider2D hit)
    {
        Debug.Log(hit.name);

        PlayerStats player = hit.GetComponent<PlayerStats>();

        if (player != null) 
        {
            player.TakeDamage(damage);
        }
        Destroy(gameObject, 2f);
    }
}
