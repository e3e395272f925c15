using UnityEngine;

/// <summary>
/// Penguin death drops eyeAmount animal eyes and destroys itself after 5 seconds; it awards no
/// score.
/// </summary>
public class PenguinStats : EnemyStats
{
    //Amount of animal eyes to spawn
    int eyeAmount = 2;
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

    public override void Die()
    {
        animator.SetBool("isDead", true);
        //Disable the enemy
        GetComponent<PenguinAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        if (hitEffect != null)
        {
            hitEffect.Play();
        }

        // Two eyes with the default eyeAmount, all at the same position.
        for (int i = 0; i < eyeAmount; i++)
        {

            Instantiate(animalEye, transform.position, Quaternion.identity);
        }

        Destroy(gameObject, 5f);
    }
}
