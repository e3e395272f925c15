/*
 * Stats for the mushroom knight: hits that leave it alive can spawn extra enemies, and death plays
 * its animation, disables its AI and collider, drops a bait pickup, adds score and plays the hit
 * effect. The parent object is destroyed only when the death animation calls DeathAnimationEvent.
 */
using UnityEngine;

public class MushroomKnightStats : EnemyStats
{
    public GameObject enemyPrefab;
    public GameObject baitPickUp;

    public int spawnLength = 1;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);

        // Spawns spawnLength copies only when the hit leaves health above zero and
        // PlayerCombat.instance.nextAtkTime is exactly zero.
        if(currentHealth > 0 && PlayerCombat.instance.nextAtkTime == 0){
            for(int i = 0; i < spawnLength; i++){
                Instantiate(enemyPrefab, transform.position, transform.rotation);
            }
        }
    }

    public override void Die()
    {
        animator.SetBool("isDead", true);
        //Disable the enemy
        GetComponent<MushroomKnightAI>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        Instantiate(baitPickUp, transform.position, Quaternion.identity);

        // A negative total is reset to zero first, so the result is always at least scoreAmount.
        if (GameManager.instance.scoreCount < 0)
        {
            GameManager.instance.scoreCount = 0;

            GameManager.instance.scoreCount += scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount += scoreAmount;
        }

        if (hitEffect != null)
        {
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
