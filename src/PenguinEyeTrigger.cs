/*
 * Pickup that counts one animal eye in GameManager and removes itself when the player's
 * PlayerMovement collider touches it.
 */
using UnityEngine;

public class PenguinEyeTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D hitInfo)
    {
        PlayerMovement player = hitInfo.GetComponent<PlayerMovement>();
        if (player != null)
        {
            GameManager.instance.animalEyeCount++;
            Destroy(gameObject);
        }
    }
}
