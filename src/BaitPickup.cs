/*
 * Adds one to the game manager's bait count when the player touches this pickup, then removes the
 * pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaitPickup : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>() != null)
        {
            GameManager.instance.baitCount += 1;
            Destroy(gameObject);
        }
    }
}
