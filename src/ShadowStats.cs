/*
 * On death the shadow plays its death animation, disables its AI and collider, spawns skelAmount
 * skeletons and one key at its position, adds its score and plays the hit effect. The parent
 * object is destroyed only once the death animation calls DeathAnimationEvent while isDead is set.
 */
using UnityEngine;

public class ShadowStats : EnemyStats
{
    public int skelAmount = 2;
    public GameObject skeletonPrefab;
    public GameObject keyPrefab;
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
        GetComponent<ShadowAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        for(int i = 0; i < skelAmount; i++){
            Instantiate(skeletonPrefab, transform.position, transform.rotation);
        }

        Instantiate(keyPrefab, transform.position, transform.rotation);

        // A negative total is reset to zero first, so the score afterwards is at least
        // scoreAmount.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;

            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        if(hitEffect != null){
            hitEffect.Play();
        }

    }

    void DeathAnimationEvent()
    {
        if (animator.GetBool("isDead"))
                {
                    Destroy(transform.parent.gameObject);
                }
        
    }
}
