/*
 * Tracks the placed bait through a static instance. Any collider with a bleed component that
 * touches it gets 10 bleed ticks, and the bait takes 10 damage.
 */
using UnityEngine;
public class Bait : MonoBehaviour
{
    public static Bait instance;
    EnemyStats baitHealth;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        baitHealth = GetComponent<EnemyStats>();
    }

    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if(hitInfo.GetComponent<AnimalBleedDamageManager>() != null)
        {
            hitInfo.GetComponent<AnimalBleedDamageManager>().ApplyBleedEffect(10);
            baitHealth.TakeDamage(10);
        }
    }
}
