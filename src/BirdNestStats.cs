/*
 * Gives a nest two damage sprites. TakeDamage applies the base damage and then picks a sprite from
 * the current health. Die turns off the circle collider, awards scoreAmount and destroys the nest.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdNestStats : EnemyStats
{
    private GameObject spriteRenderer;
    public Sprite image0;
    public Sprite image1;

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
    /// Health 51 to 100 shows image0 and 1 to 50 shows image1; anything else, including health
    /// above 100, clears the sprite.
    /// </summary>
    private void DetermineHealthState()
    {
        //2nd Image
        if (currentHealth <= 100 && currentHealth > 50)
        {
            GetComponent<SpriteRenderer>().sprite = image0;
        }
        //3rd Image
        else if (currentHealth <= 50 && currentHealth > 0)
        {
            GetComponent<SpriteRenderer>().sprite = image1;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }
    public override void Die()
    {
        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }
        //Removes circleCollider
        GetComponent<CircleCollider2D>().enabled = false;
      
        //Score Update
        if(GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;
            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }
        

        Destroy(gameObject);
    }

}
