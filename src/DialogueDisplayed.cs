using UnityEngine;

/// <summary>
/// Freezes the player while the dialogue state plays and restores control on exit.
/// </summary>
public class DialogueDisplayed : StateMachineBehaviour
{
    private PlayerMovement playerMovement;
    private PlayerStats playerStats;
    private PlayerCombat playerCombat;
    private BleedDamageManager bleedDamageManager;
    private ProneManager proneManager;
    private Rigidbody2D rb;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerMovement = animator.GetComponent<PlayerMovement>();
        playerStats = animator.GetComponent<PlayerStats>();
        playerCombat = animator.GetComponent<PlayerCombat>();
        bleedDamageManager = animator.GetComponent<BleedDamageManager>();
        proneManager = animator.GetComponent<ProneManager>(); 
        rb = animator.GetComponent<Rigidbody2D>();
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reapplied every frame so nothing else can restore movement during dialogue.
        playerMovement.moveSpeedPlaceHolder = 0;

        if (TorchManager.instance != null)
        {
            TorchManager.instance.enabled = false;
        }

        playerStats.isInvulnerable = true;

        playerCombat.enabled = false;

        proneManager.enabled = false;

        bleedDamageManager.enabled = false;

        // Static stops physics forces from moving the player while frozen.
        rb.bodyType = RigidbodyType2D.Static;
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        bleedDamageManager.enabled = true;
        proneManager.enabled = true;
        playerStats.isInvulnerable = false;

        if (TorchManager.instance != null)
        {
            TorchManager.instance.enabled = true;
        }

        playerCombat.enabled = true;
        rb.bodyType = RigidbodyType2D.Dynamic;

        // Without the torch the player moves at two thirds speed, e.g. moveSpeed 6 gives 4.
        if (animator.GetBool("torchUsed") == false)
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed/1.5f;
        }
        else
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed;
        }

    }

    
}
