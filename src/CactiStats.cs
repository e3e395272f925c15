/*
 * Tracks health for a large cactus whose sprite steps through four images as health falls in
 * 50-point bands. Its light is sized from its circle collider. On death it turns off both
 * colliders and drops a cactus spawn and a slime teleport item where it stood. It then destroys
 * itself after five seconds.
 */
using UnityEngine;

public class CactiStats : EnemyStats
{
    GameObject spriteRenderer;
    public Sprite image0, image1, image2, image3;
    public GameObject cactiSpawn;
    public GameObject slimeTeleportItem;
    public UnityEngine.Experimental.Rendering.Universal.Light2D light;

    int parentTransScaleAmount = 5;

    public override void Start()
    {
        base.Start();

        GetComponent<SpriteRenderer>().sprite = image0;
        // The collider radius is multiplied by parentTransScaleAmount (5), so a radius of 0.4
        // gives a light radius of 2.
        light.pointLightOuterRadius = GetComponent<CircleCollider2D>().radius * parentTransScaleAmount;
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);

        DetermineHealthState();
    }

    void DetermineHealthState()
    {
        // Bands are 151–200 image0, 101–150 image1, 51–100 image2 and 1–50 image3; anything else,
        // above 200 or at zero and below, clears the sprite. Health 120 shows image1.
        if (currentHealth <= 200 && currentHealth > 150)
        {
            GetComponent<SpriteRenderer>().sprite = image0;
        }
        else if (currentHealth <= 150 && currentHealth > 100)
        {
            GetComponent<SpriteRenderer>().sprite = image1;
        }
        else if (currentHealth <= 100 && currentHealth > 50)
        {
            GetComponent<SpriteRenderer>().sprite = image2;
        }
        else if (currentHealth <= 50 && currentHealth > 0)
        {
            GetComponent<SpriteRenderer>().sprite = image3;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public override void Die()
    {
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<CapsuleCollider2D>().enabled = false;


        Instantiate(cactiSpawn, transform.position, Quaternion.identity);
        Instantiate(slimeTeleportItem, transform.position, Quaternion.identity);

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        // The five-second delay lets the hit effect and spawned objects appear before this object
        // is removed.
        Destroy(gameObject, 5);
    }
}
