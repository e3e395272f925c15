/*
 * Torch item whose uses are limited by a shared count on GameManager. While the count is at or
 * below the durability, Use equips the torch and uses up the item through the base Use. Otherwise
 * it only tells the animator to light a torch when none is in use. Dropping the item clears both
 * torch flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class TorchButton : SpawnItem
{
    public static TorchButton instance;

    Animator playerAnimator;
    public bool torchEquipped = false;

    public void Awake()
    {
        instance = this;
    }

    public override void Start()
    {
        base.Start();
        playerAnimator = PlayerMovement.instance.animator;
    }

    public override void SpawnDroppedItem()
    {
        base.SpawnDroppedItem();
        playerAnimator.SetBool("torchUsed", false);
        torchEquipped = false;
    }

    public override void Use()
    {

        // Because the check is <=, starting from 0 with durability 3 lets the uses at counts 0 to
        // 3 pass, four in all, and a fifth use goes to the else branch.
        if (GameManager.instance.torchUseCount <= GameManager.instance.torchDurability)
        {
            playerAnimator.SetBool("torchUsed", true);
            playerAnimator.SetBool("isLightingTorch", false);
            torchEquipped = true;
            Debug.Log("Torch Used");
            // base.Use hides this button and schedules its destruction, and the shared count rises
            // just after.
            base.Use();
            GameManager.instance.torchUseCount += 1;
        }
        else
        {
            if (playerAnimator.GetBool("torchUsed") == false)
            {
                playerAnimator.SetBool("isLightingTorch", true);
                torchEquipped = false;
            }
        }
    }

}
