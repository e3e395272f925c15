/*
 * Projectile that homes on the player. If it touches the player, it deals its damage and destroys
 * itself. If it touches a Throwable, it drops coins, makes the scene's BossStats vulnerable and
 * deals 25 damage to it. AnimationEvent also destroys it.
 */
using UnityEngine;

public class MoneyBag : MonoBehaviour
{
    Transform target;
    public int damage = 20;
    public float speed = 5f;
    public GameObject coins;
    /// <summary>
    /// The first BossStats found at Start; the brick branch needs one to exist.
    /// </summary>
    BossStats king;
    Animator animator;

    void Start()
    {
        if(PlayerMovement.instance != null)
        {
            target = PlayerMovement.instance.transform;
        }

        animator = GetComponent<Animator>();
        king = FindObjectOfType<BossStats>();
    }

    private void Update()
    {
        // At speed 5 and 60 frames per second this moves about 0.083 units per frame; with no
        // player it stays still.
        if (target != null)
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        Debug.Log(hit.name);

        PlayerStats player = hit.GetComponent<PlayerStats>();
        Throwable brick = hit.GetComponent<Throwable>();

        // The player is checked first, so a collider with both components counts as a player hit.
        if (player != null)
        {
            player.TakeDamage(damage);
            Destroy(gameObject);
        }
        else if(brick != null)
        {
            Instantiate(coins, transform.position, Quaternion.identity);
            // Vulnerability is cleared before the 25 damage is applied.
            king.isInvulnerable = false;
            Debug.Log("King is vulnerable");
            king.TakeDamage(25);
        }
    }

    private void AnimationEvent()
    {
        Destroy(gameObject);
    }
}
