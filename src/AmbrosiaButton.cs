/*
 * Usable item: after the base use it feeds the player and lowers the shared bleed damage by 3 when
 * it is above a floor.
 */
using UnityEngine;


public class AmbrosiaButton : SpawnItem
{
    [SerializeField]
    private int foodValue = 5;
    /// <summary>
    /// Never assigned here, so it stays at 0 and any positive bleed damage is cut; for example, 2
    /// becomes -1.
    /// </summary>
    int minBleedDamage;

    public override void Start()
    {
        base.Start();
    }

    public override void Use()
    {
        base.Use();
        PlayerStats.instance.Eat(foodValue);

        if (BleedDamageManager.instance.bleedDamage > minBleedDamage)
        {
            BleedDamageManager.instance.bleedDamage -= 3;
            Debug.Log("Bleed damage is: " + BleedDamageManager.instance.bleedDamage);
        }
    }
}
