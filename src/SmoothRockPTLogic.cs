/*
 * Interactable rock that drops potassium nitrate. Each frame it checks whether the player is
 * within interactionRadius. When the player also presses J, has no attack cooldown left and
 * hasInteracted is false, Interact spawns the pickup at a randomly chosen spawn point.
 */
using UnityEngine;

public class SmoothRockPTLogic : InteractableObject
{

    public GameObject potassiumNitrate;
    public Transform[] spawnPoints;

    /// <summary>
    /// Replaces the base Update entirely, so only this distance and key check can start an
    /// interaction.
    /// </summary>
    public override void Update()
    {
        if (PlayerMovement.instance != null && Vector2.Distance(gameObject.transform.position, PlayerMovement.instance.rb.position) <= interactionRadius)
        {
            // nextAtkTime must have run down to 0 or below, so the press is not taken while an
            // attack is recovering.
            if (PlayerCombat.instance != null && Input.GetKeyDown(KeyCode.J) && PlayerCombat.instance.nextAtkTime <= 0 && !hasInteracted)
            {
                Interact();
            }
        }
    }

    public override void Interact()
    {
        base.Interact();

        // Random.Range with int bounds excludes the maximum, so 3 points give indices 0 to 2;
        // spawnPoints must not be empty.
        Instantiate(potassiumNitrate, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        
    }

    private void OnDrawGizmosSelected()
    {
        // Shows the interaction radius in the editor while the rock is selected.
        Gizmos.DrawWireSphere(transform.position, interactionRadius);
    }
}
