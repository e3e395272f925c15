/*
 * Inventory item whose use raises GameManager's leather button count. It swaps the player's
 * animator controller to the phase matching that count and raises the player's maximum health,
 * refilling it. Counts past the last phase keep the final controller but still grant the health
 * boost.
 */
using UnityEngine;

public class LeatherButton : SpawnItem
{
    /// <summary>
    /// Count values that select each phase, compared for equality in order; a count equal to none
    /// of them takes the final else branch.
    /// </summary>
    public int phase1LvlUp = 1;
    public int phase2LvlUp = 2;
    public int phase3LvlUp = 3;
    public int phase4LvlUp = 4;

    public RuntimeAnimatorController phase1;
    public RuntimeAnimatorController phase2;
    public RuntimeAnimatorController phase3; 
    public RuntimeAnimatorController phase4;

    /// <summary>
    /// Added to the player's maximum health on every use, whichever branch runs.
    /// </summary>
    public int healthBoost = 100;

    /// <summary>
    /// Holds the player's torchUsed flag as read at the start of Use.
    /// </summary>
    private bool torchUsed; 

    public override void Start()
    {
        base.Start(); 
    }

    public override void SpawnDroppedItem()
    {
        base.SpawnDroppedItem();
    }

    //Raises the leather button count, swaps the player's animator for the matching phase, then boosts and refills the player's maximum health and updates the health bar.
    public override void Use()
    {
        // Read before base.Use and before the controller is replaced, so the torch flag can be set
        // again on the new controller afterwards.
        torchUsed = PlayerMovement.instance.animator.GetBool("torchUsed");
        base.Use();

        // Incremented before the comparisons, so with the default values the first use gives 1 and
        // matches phase1LvlUp.
        GameManager.instance.leatherButtonCount++; 
        if (GameManager.instance.leatherButtonCount == phase1LvlUp)
        {
            PlayerMovement.instance.animator.runtimeAnimatorController = phase1;

            if (torchUsed)
            {
                PlayerMovement.instance.animator.SetBool("torchUsed", true);
            }

            // With maxHealth 100 and healthBoost 100, this leaves both max and current health at
            // 200 and resizes the health bar to match.
            PlayerStats.instance.maxHealth += healthBoost;
            PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
            PlayerStats.instance.healthbar.SetMaxHealth(PlayerStats.instance.maxHealth);

            Debug.Log("Max health is: " + PlayerStats.instance.maxHealth);
            Debug.Log("itemButtonCount is: " + GameManager.instance.leatherButtonCount);
        }
        else if (GameManager.instance.leatherButtonCount == phase2LvlUp)
        {
            PlayerMovement.instance.animator.runtimeAnimatorController = phase2;

            if (torchUsed)
            {
                PlayerMovement.instance.animator.SetBool("torchUsed", true);
            }

            PlayerStats.instance.maxHealth += healthBoost;
            PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
            PlayerStats.instance.healthbar.SetMaxHealth(PlayerStats.instance.maxHealth);

            Debug.Log("Max health is: " + PlayerStats.instance.maxHealth);
            Debug.Log("itemButtonCount is: " + GameManager.instance.leatherButtonCount);
        }
        else if (GameManager.instance.leatherButtonCount == phase3LvlUp)
        {
            PlayerMovement.instance.animator.runtimeAnimatorController = phase3;

            if (torchUsed)
            {
                PlayerMovement.instance.animator.SetBool("torchUsed", true);
            }

            PlayerStats.instance.maxHealth += healthBoost;
            PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
            PlayerStats.instance.healthbar.SetMaxHealth(PlayerStats.instance.maxHealth);

            Debug.Log("Max health is: " + PlayerStats.instance.maxHealth);
            Debug.Log("itemButtonCount is: " + GameManager.instance.leatherButtonCount);
        }
        else if (GameManager.instance.leatherButtonCount == phase4LvlUp)
        {
            PlayerMovement.instance.animator.runtimeAnimatorController = phase4;

            if (torchUsed)
            {
                PlayerMovement.instance.animator.SetBool("torchUsed", true);
            }

            PlayerStats.instance.maxHealth += healthBoost;
            PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
            PlayerStats.instance.healthbar.SetMaxHealth(PlayerStats.instance.maxHealth);

            Debug.Log("Max health is: " + PlayerStats.instance.maxHealth);
            Debug.Log("itemButtonCount is: " + GameManager.instance.leatherButtonCount);
        }
        else 
        {
            // With the default values a fifth use lands here: the controller stays phase4 while
            // max health grows by another healthBoost.
            PlayerMovement.instance.animator.runtimeAnimatorController = phase4;

            if (torchUsed)
            {
                PlayerMovement.instance.animator.SetBool("torchUsed", true);
            }

            PlayerStats.instance.maxHealth += healthBoost;
            PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
            PlayerStats.instance.healthbar.SetMaxHealth(PlayerStats.instance.maxHealth);

            Debug.Log("no more animations");
        }
    }
}
