/*
 * Pickup that counts one potassium nitrate in GameManager and removes itself when the player's
 * PlayerMovement collider touches it.
 */
using UnityEngine;

public class PotassiumNitrateTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D hitItem)
    {
        PlayerMovement player = hitItem.GetComponent<PlayerMovement>();
        if (player != null)
        {
            GameManager.instance.potassiumNitrateCount++;
            Destroy(gameObject);
        }
    }
}
