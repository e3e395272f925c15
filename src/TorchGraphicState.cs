/*
 * Drives the torch graphic's animator. TorchState plays Hurt while PlayerStats.torchAnimState is
 * set and Teleport otherwise, and an animation event clears that flag.
 */
using UnityEngine;

public class TorchGraphicState : MonoBehaviour
{
    public static TorchGraphicState instance;
    private Animator animator;

    private void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
    }

    public void TorchState()
    {
        //If player dead then play fake DEATH FX/Animation
        if (PlayerStats.instance.torchAnimState)
        {
            animator.SetTrigger("Hurt");
            return;
        }

        //If teleport use then play Teleport FX/Animation
        animator.SetTrigger("Teleport");
    }
    private void AnimationEvent()
    {
        // Until this event runs, every TorchState call keeps choosing Hurt.
        if (PlayerStats.instance.torchAnimState)
        {
            PlayerStats.instance.torchAnimState = false;
        }
    }

}
