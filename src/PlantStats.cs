using UnityEngine;

/// <summary>
/// Plant death only disables collision, plays the hit effect and destroys the plant after 5
/// seconds.
/// </summary>
public class PlantStats : EnemyStats
{
    // Start is called before the first frame update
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
        //Disable the enemy
        GetComponent<Collider2D>().enabled = false;

        if(hitEffect != null){
            hitEffect.Play();
        }

        Destroy(gameObject, 5f);
        // Disabling stops further stats updates during the 5 seconds before destruction.
        this.enabled = false;
    }
}
