using UnityEngine;

public class AcornThrowable : MonoBehaviour
{
    public int damage = 20;
    /// <summary>
    /// Any hit schedules the acorn's removal in 2 seconds, so misses still vanish.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D hit)
    {
        Debug.Log(hit.name);
        PlayerStats player = hit.GetComponent<PlayerStats>();
        StickWallStats stickWall = hit.GetComponent<StickWallStats>();

        //if acorn hits player destroy acorn and deal damage to player 
        if (player != null)
        {
            player.TakeDamage(damage);
            Destroy(gameObject);
        }
        //if acorn hits stick wall 
        else if(stickWall != null)
        {
            stickWall.TakeDamage(damage);
            Destroy(gameObject);
        }
        Destroy(gameObject, 2f);
    }
}
