/*
 * World object that, when interacted with, spawns a torch pick-up at its own position and rotation
 * and then destroys itself.
 */
using UnityEngine;

public class TorchInteractable : InteractableObject
{
    public GameObject torchPickUp;

    public override void Update()
    {
        base.Update();
    }

    public override void Interact()
    {
        base.Interact();
        Instantiate(torchPickUp, transform.position, transform.rotation);
        Destroy(this.gameObject);
    }
}
