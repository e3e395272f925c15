/*
 * Swaps a bed's sprite through six images as its health falls in 25-point bands. TakeDamage
 * applies the base damage and then refreshes the sprite, and Die destroys the bed at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BedStats : EnemyStats
{
    private GameObject spriteRenderer;
    public Sprite image0;
    public Sprite image1;
    public Sprite image2;
    public Sprite image3;
    public Sprite image4;
    public Sprite image5;

    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);

        DetermineHealthState();
    }
    /// <summary>
    /// The bands include their upper bound: health 175 shows image1, 176 to 200 shows image0, and 1
    /// to 75 shows image5. Health at or below zero, or above 200, clears the sprite.
    /// </summary>
    private void DetermineHealthState()
    {
        if (currentHealth <= 200 && currentHealth > 175)
        {
            GetComponent<SpriteRenderer>().sprite = image0;
        }
        else if (currentHealth <= 175 && currentHealth > 150)
        {
            GetComponent<SpriteRenderer>().sprite = image1;
        }
        else if (currentHealth <= 150 && currentHealth > 125)
        {
            GetComponent<SpriteRenderer>().sprite = image2;
        }
        else if (currentHealth <= 125 && currentHealth > 100)
        {
            GetComponent<SpriteRenderer>().sprite = image3;
        }
        else if (currentHealth <= 100 && currentHealth > 75)
        {
            GetComponent<SpriteRenderer>().sprite = image4;
        }
        else if (currentHealth <= 75 && currentHealth > 0)
        {
            GetComponent<SpriteRenderer>().sprite = image5;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }
    public override void Die()
    {
        // The animator is optional, so isDead is set only when one is assigned.
        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }
        //Removes boxCollider
        GetComponent<BoxCollider2D>().enabled = false;

        Destroy(gameObject);
    }
}
