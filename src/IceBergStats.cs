/*
 * Destructible iceberg that swaps through five sprites as its health falls and, on death,
 * explodes, hurts the player if close enough and leaves an ice golem behind.
 */
using UnityEngine;

public class IceBergStats : EnemyStats
{
    GameObject spriteRenderer;

    public Sprite icebergImage0;
    public Sprite icebergImage1;
    public Sprite icebergImage2;
    public Sprite icebergImage3;
    public Sprite icebergImage4;

    public int explosionDamage;
    public float explosionRadius;
    public GameObject explosion;

    public GameObject iceGolemPrefab;

    public override void Start()
    {
        base.Start();
        // Starts on the undamaged sprite; the damaged ones only appear after TakeDamage runs
        // DetermineHealthState.
        GetComponent<SpriteRenderer>().sprite = icebergImage0;
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
        DetermineHealthState();
    }
    private void DetermineHealthState()
    {
        // The bands use fixed health values, not maxHealth: 60 shows image2 and 20 shows image4.
        // Above 100 no branch matches, so the sprite is left as it was.
        if(currentHealth <= 100 && currentHealth > 75)
        {
            GetComponent<SpriteRenderer>().sprite = icebergImage1;
        }
        else if(currentHealth <= 75 && currentHealth > 50)
        {
            GetComponent<SpriteRenderer>().sprite = icebergImage2;
        }
        else if(currentHealth <= 50 && currentHealth > 25)
        {
            GetComponent<SpriteRenderer>().sprite = icebergImage3;
        }
        else if(currentHealth <= 25 && currentHealth > 0)
        {
            GetComponent<SpriteRenderer>().sprite = icebergImage4;
        }
        else if(currentHealth <= 0)
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public override void Die()
    {
        GetComponent<Collider2D>().enabled = false;
        Instantiate(explosion, transform.position, transform.rotation);
        // The distance uses PlayerMovement's randy transform, but the damage goes to
        // PlayerStats.instance, so both instances must exist.
        if(Vector2.Distance(PlayerMovement.instance.randy.position, transform.position) <= explosionRadius)
        {
            PlayerStats.instance.TakeDamage(explosionDamage);
        }
        Instantiate(iceGolemPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject, 5);
        this.enabled = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
