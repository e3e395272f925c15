/*
 * Usable item that feeds the player and then restores the player to full health.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnHealthPotion : SpawnItem
{
    public int maxHealth;

    [SerializeField]
    private int foodValue = 20;

    public override void Start()
    {
        // Max health is read once at Start, so later changes to PlayerStats.maxHealth are not seen
        // by this item.
        maxHealth = PlayerStats.instance.maxHealth;
        base.Start();
    }

    public override void SpawnDroppedItem()
    {
        base.SpawnDroppedItem();
    }

    public override void Use()
    {
        base.Use();

        PlayerStats.instance.Eat(foodValue);

        // After Eat has run, both the health bar and current health are set to the cached maximum.
        PlayerStats.instance.healthbar.SetHealth(maxHealth);
        PlayerStats.instance.currentHealth = maxHealth;
    }
}
