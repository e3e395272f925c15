/*
 * Trigger that turns the torch on when a collider carrying PlayerMovement enters, by setting the
 * player animator's "torchUsed" bool.
 */
using UnityEngine;

public class TorchPickUp : MonoBehaviour
{
    public GameObject torchInteractable;
    
    private void OnTriggerEnter2D(Collider2D player)
    {

        if (player.GetComponent<PlayerMovement>() != null)
        {
            //Torch animations in the scene begin to play
             PlayerMovement.instance.animator.SetBool("torchUsed", true);
             Debug.Log("Torch pickUp called!");
        }
    }

   
}
