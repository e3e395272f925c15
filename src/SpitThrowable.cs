/*
 * Damaging projectile. When it touches a collider that has PlayerStats, it deals its damage and is
 * destroyed at once. Any other trigger contact only schedules its removal two seconds later.
 */
using UnityEngine;

public class SpitThrowable : MonoBehaviour
{
    public int damage = 20;

    private void OnTriggerEnter2D(Collider2D hit)
    {
        Debug.Log(hit.name);
        PlayerStats player = hit.GetComponent<PlayerStats>();

        if (player != null)
        {
            player.TakeDamage(damage);
            Destroy(this.gameObject);
        }
            
        Destroy(this.gameObject, 2f);
    }
}
