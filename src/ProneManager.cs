using System.Collections;
using UnityEngine;

/// <summary>
/// Knocks the player down: no moving and no combat for a while, then control comes back at the
/// walking speed. The dialogue and teleport states disable it, and a disabled manager knocks no
/// one down.
/// </summary>
public class ProneManager : MonoBehaviour
{
    public static ProneManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// A new knock-down while already down restarts the wait with the new length.
    /// </summary>
    public void ApplyEffect(int seconds)
    {
        if (!enabled)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(Prone(seconds));
    }

    IEnumerator Prone(int seconds)
    {
        PlayerMovement playerMovement = GetComponent<PlayerMovement>();
        PlayerCombat playerCombat = GetComponent<PlayerCombat>();
        Animator animator = GetComponent<Animator>();

        playerMovement.enabled = false;
        playerCombat.enabled = false;
        animator.SetFloat("Speed", 0);

        yield return new WaitForSeconds(seconds);

        // Death disables the same components; a dead player stays down.
        if (animator.GetBool("isDead"))
        {
            yield break;
        }

        playerMovement.enabled = true;
        playerCombat.enabled = true;

        // The same speed WalkingSM gives: two thirds of the base without the torch.
        if (animator.GetBool("torchUsed") == false)
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed / 1.5f;
        }
        else
        {
            playerMovement.moveSpeedPlaceHolder = GameManager.instance.moveSpeed;
        }
    }
}
