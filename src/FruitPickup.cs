/*
 * When the player touches the fruit, sets the game's fruit flag and removes the pickup.
 */
using UnityEngine;

public class FruitPickup : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if(hitInfo.GetComponent<PlayerMovement>()!=null)
        {
            GameManager.instance.hasFruitThing = true;
            Destroy(gameObject);
        }
    }
}
