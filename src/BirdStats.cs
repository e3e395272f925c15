/*
 * When the bird dies it turns off its BirdAI and circle collider, drops a bait pickup and an
 * animal eye where it stands, and is destroyed two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdStats : EnemyStats
{
    public GameObject baitPickUpItem;
    public GameObject animalEye;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }
    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
    }

    /// <summary>
    /// Unlike the nest, the bird gives no score when it dies.
    /// </summary>
    public override void Die()
    {
        GetComponent<BirdAI>().enabled = false;

        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;

        //drops pick up upon death
        Instantiate(baitPickUpItem, transform.position, Quaternion.identity);
        Instantiate(animalEye, transform.position, Quaternion.identity);
        Destroy(gameObject, 2f);
        
    }
}
