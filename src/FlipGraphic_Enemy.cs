/*
 * Turns an enemy to face the player, spawns its projectile and deals a quarter of the player's max
 * health. It also holds the attack and jump ranges that the frog and king walk states copy.
 */
using UnityEngine;

public class FlipGraphic_Enemy : MonoBehaviour
{
    /// <summary>
    /// Set in Start only when PlayerMovement.instance exists, and LookAtPlayer and NinjaAttack both
    /// need it.
    /// </summary>
    Transform player;

    bool isFlipped;
    public float attackRange = 3f;

	public float jumpRange = 2f;

    public GameObject projectile;
    public Transform attackPoint;
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerMovement.instance != null)
        {
            player = PlayerMovement.instance.transform;
        }

    }

    /// <summary>
    /// isFlipped means facing right, and a turn happens only when the player is on the other side.
    /// For example, an enemy at x 5 facing right with the player at x 2 turns left. Each turn
    /// negates localScale.z and rotates 180 degrees about Y, which also flips transform.right, the
    /// direction projectiles spawned with this rotation travel.
    /// </summary>
    public void LookAtPlayer()
    {
        Vector3 flipped = transform.localScale;
        flipped.z *= -1f;

        if(transform.position.x > player.position.x && isFlipped)
        {
            //face left
            transform.localScale = flipped;
            transform.Rotate(0f, 180f, 0f);

            isFlipped = false;
        }
        else if(transform.position.x < player.position.x && !isFlipped)
        {
            //Face right
            transform.localScale = flipped;
            transform.Rotate(0f, 180f, 0f);

            isFlipped = true;
        }
    }

    void Attack()
    {
        Instantiate(projectile, attackPoint.position, transform.rotation);
    }

    void NinjaAttack()
    {
        var playerStats = player.GetComponent<PlayerStats>();

        if(playerStats != null)
        {
            // A quarter of max health, so a max of 100 gives 25 damage.
            int dmg = Mathf.RoundToInt(playerStats.maxHealth / 4);

            playerStats.TakeDamage(dmg);
        }
    }

       /// <summary>
       /// Draws both ranges around the enemy when it is selected in the editor.
       /// </summary>
       void OnDrawGizmosSelected()
   {
        Gizmos.DrawWireSphere(transform.position, attackRange);
 
        Gizmos.DrawWireSphere(transform.position, jumpRange);
   }
}
