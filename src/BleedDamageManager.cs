/*
 * Applies stacking bleed to the player. Each call adds a tick count, and a single coroutine
 * removes bleedDamage health once a second while any stack remains. When health reaches zero, the
 * player either spends an extra life or goes through the death sequence, which disables control,
 * slows time and shows the death menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BleedDamageManager : MonoBehaviour
{
    public int bleedDamage = 1;
    int scoreAmount = 1;   
    PlayerStats playerStats;

    public List<int> tickTimer = new List<int>();
    public Animator playerAnimator;
    public static BleedDamageManager instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        playerStats = GetComponent<PlayerStats>();
    }

    public void ApplyBleedEffect(int ticks)
    {
        // Only the first stack starts the coroutine. Later stacks join the list the running loop
        // already counts down, so damage per tick stays at bleedDamage however many stacks there
        // are.
        if(tickTimer.Count > 0)
        {
            tickTimer.Add(ticks);
        }
        else
        {
            tickTimer.Add(ticks);
            StartCoroutine(Bleed());
        }
    }

    public void SimulateDeath()
    {
        // Clearing the stacks ends the bleed loop after this tick.
        playerAnimator.SetTrigger("Hurt");
        playerAnimator.SetBool("isDead", true);
        tickTimer.Clear();
        Time.timeScale = 0.5f; 
        if(playerStats.healthBarUI != null)
        {
            playerStats.healthBarUI.SetActive(false);
        } 
        playerAnimator.SetBool("torchUsed", false);
        GetComponent<PlayerMovement>().enabled = false;
        GetComponent<PlayerCombat>().enabled = false;
        GetComponent<CapsuleCollider2D>().enabled = false;


        playerStats.deathMenuUI.SetActive(true);
        AudioManager.instance.Play("PlayerDeath");
        Cursor.visible = true;
    }

    public void UseExtraLife()
    {
        // Refills health and resets time to normal. Bleed calls this only when extraLifeCount is
        // above zero.
        playerStats.healthbar.SetHealth(playerStats.maxHealth);
        playerStats.currentHealth = playerStats.maxHealth;
        playerStats.playerExtraLife.Play();
        GameManager.instance.extraLifeCount--;
        Time.timeScale = 1f;
    }

    IEnumerator Bleed()
    {
        while(tickTimer.Count > 0)
        {
            // Every stack loses one tick per second. For example, stacks of 10 and 3 become 7 and
            // 0 after three ticks, and then only the 7 keeps the bleed going.
            for (int i = 0; i < tickTimer.Count; i++)
            {
                tickTimer[i]--;
            }

            if (playerStats != null)
            {
                playerStats.currentHealth -= bleedDamage;
                playerStats.healthbar.SetHealth(playerStats.currentHealth);

                // The isDead check stops a player who is already dead from dying again. With
                // health at or below zero and lives left, the next branch refills health instead.
                if (playerStats.currentHealth <= 0 && playerAnimator.GetBool("isDead") == false && GameManager.instance.extraLifeCount == 0)
                {
                    SimulateDeath();
                    this.enabled = false; 
                }
                else if (playerStats.currentHealth <= 0 && playerAnimator.GetBool("isDead") == false && GameManager.instance.extraLifeCount > 0)
                {
                    UseExtraLife();
                }

            }
            // Expired stacks, a stack of zero ticks too, are removed after damage is applied, so the
            // final tick still hurts; the loop stops at once when none remain, so a later stack
            // starts the only loop.
            tickTimer.RemoveAll(i => i <= 0);
            if (tickTimer.Count > 0)
                yield return new WaitForSeconds(1f);
        } 
    }
}
