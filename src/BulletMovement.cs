/*
 * A projectile that moves along its local right axis every frame and destroys itself on any
 * trigger contact. A player takes its damage value, and hitting a boss makes the scene's BossStats
 * vulnerable and deals it 25.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour
{
    public int damage = 20;
    public float speed = 5f;

    BossStats frog;

    Animator animator;

    FlipGraphic_Enemy flip;
    void Start()
    {
        animator = GetComponent<Animator>();

        frog = FindObjectOfType<BossStats>();
    }

    void Update()
    {
        // Speed is in units per second because it is scaled by deltaTime.
        transform.position += transform.right * speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        Debug.Log($"{hit.name}");
        
        PlayerStats player = hit.GetComponent<PlayerStats>();
        
        BossStats boss = hit.GetComponent<BossStats>();

        if(player != null)
        {
            player.TakeDamage(damage);
            
            Destroy(gameObject);
        }
        else if(boss != null)
        {
            // Clearing the flag first lets the 25 damage pass the invulnerability check in
            // BossStats.TakeDamage, which then sets the flag again.
            frog.isInvulnerable = false;
            frog.TakeDamage(25);

            Destroy(gameObject);
        }
		else
        {
            Destroy(gameObject);
        }
    }
}
