/*
 * Locks the player down for the length of the teleport animation state. On enter it zeroes
 * movement speed, makes the player invulnerable and disables combat, prone and bleed handling. On
 * exit it turns these back on and restores speed.
 */
using UnityEngine;

public class TeleportationSM : StateMachineBehaviour
{
    PlayerMovement playerMovement;
    PlayerStats playerStats;
    PlayerCombat playerCombat;
    BleedDamageManager bleedDamageManager;
    ProneManager proneManager;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement = animator.GetComponent<PlayerMovement>();
        playerStats = animator.GetComponent<PlayerStats>();
        playerCombat = animator.GetComponent<PlayerCombat>();
        bleedDamageManager = animator.GetComponent<BleedDamageManager>();
        proneManager = animator.GetComponent<ProneManager>();
        playerMovement.moveSpeedPlaceHolder = 0;
        playerStats.isInvulnerable = true;
        playerCombat.enabled = false;
        //Bleed Manager
        proneManager.enabled = false;
        bleedDamageManager.enabled = false;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        bleedDamageManager.enabled = true;
        proneManager.enabled = true;
        playerStats.isInvulnerable = false;
        playerCombat.enabled = true;
        if (animator.GetBool("torchUsed") == false)
        {
            // Without the torch the player moves at two thirds of the base speed, for example 6 /
            // 1.5 = 4; walking applies the same rule.
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed / 1.5f;
        
            return;
        }
        playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed;

    }
}
