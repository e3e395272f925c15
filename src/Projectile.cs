/*
 * A projectile that moves toward the player's current position every frame and damages the player
 * on contact.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float speed;
    Transform player;
    Vector2 target;
    public int damage;

    // Start is called before the first frame update
    void Start()
    {
        player = PlayerMovement.instance.randy;
        target = new Vector2(player.position.x, player.position.y);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);
        
        // The first call sets a two-second lifetime, so a miss disappears about two seconds after
        // its first frame.
        Destroy(gameObject, 2f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<PlayerStats>() != null)
        {
            // Damage goes to the PlayerStats singleton, not to the component that was hit.
            PlayerStats.instance.TakeDamage(damage);
            Debug.Log("Player is hit!");
            Destroy(gameObject);
        }
    }
}
