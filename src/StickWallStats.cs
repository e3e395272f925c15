using UnityEngine;

/// <summary>
/// Sits on a stick wall's aim point. At 0 health the built part (this object's parent) goes
/// inactive, so enemies retarget; building it again brings health back to max.
/// </summary>
public class StickWallStats : MonoBehaviour
{
    public int maxHealth = 100;
    public int currentHealth;

    void OnEnable()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;

        if (currentHealth <= 0)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
