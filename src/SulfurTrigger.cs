/*
 * Pickup that counts one sulfur in GameManager and removes itself when the player's PlayerMovement
 * collider touches it.
 */
using UnityEngine;

public class SulfurTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D hitItem)
    {
        PlayerMovement player = hitItem.GetComponent<PlayerMovement>();
        if (player != null)
        {
            GameManager.instance.sulferCount++;
            Destroy(gameObject);
        }
    }
}
