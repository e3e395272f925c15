/*
 * A pickup: when the player enters its trigger, the game manager's hasHermGem flag is set and the
 * gem destroys itself, even if the gem was already owned.
 */
using UnityEngine;

public class HermGemLogic : MonoBehaviour
{
   void OnTriggerEnter2D(Collider2D collision)
   {
        PlayerMovement _player = collision.GetComponent<PlayerMovement>();

        if(_player != null)
        {
            if(!GameManager.instance.hasHermGem)
            {
                GameManager.instance.hasHermGem = true;
            }

            Destroy(gameObject);
        }
   }
}
