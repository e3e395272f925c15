using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's health and food, with their bars, extra lives and death.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public static PlayerStats instance;

    [Header("Health")]
    public int maxHealth = 100;
    public int currentHealth;
    public HealthBar healthbar;
    public GameObject healthBarUI;
    public GameObject deathMenuUI;
    public ParticleSystem playerExtraLife;
    public bool isInvulnerable;

    [Header("Food")]
    public int foodBarMaxValue = 100;
    public int currentFood;
    public Slider foodBar;

    public bool keyState;
    public bool torchAnimState;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        currentHealth = maxHealth;
        if (healthbar != null)
        {
            healthbar.SetMaxHealth(maxHealth);
        }

        currentFood = foodBarMaxValue;
        ShowFood();
    }

    /// <summary>
    /// The food bar is shown every frame, so a raised foodBarMaxValue shows at once.
    /// </summary>
    void Update()
    {
        ShowFood();
    }

    /// <summary>
    /// Ignored while invulnerable or while PlayerCombat blocks. At 0 health an extra life refills
    /// it and without one the player dies, through the same BleedDamageManager code a bleed tick uses.
    /// </summary>
    public void TakeDamage(int damage)
    {
        PlayerCombat playerCombat = GetComponent<PlayerCombat>();
        if (isInvulnerable || (playerCombat != null && playerCombat.enabled && playerCombat.isBlocking))
        {
            return;
        }

        currentHealth -= damage;
        if (healthbar != null)
        {
            healthbar.SetHealth(currentHealth);
        }

        Animator animator = GetComponent<Animator>();
        animator.SetTrigger("Hurt");
        torchAnimState = true;

        if (currentHealth <= 0 && animator.GetBool("isDead") == false)
        {
            if (GameManager.instance.extraLifeCount > 0)
            {
                GetComponent<BleedDamageManager>().UseExtraLife();
            }
            else
            {
                GetComponent<BleedDamageManager>().SimulateDeath();
            }
        }
    }

    public void Eat(int food)
    {
        currentFood = Mathf.Min(currentFood + food, foodBarMaxValue);
        ShowFood();
    }

    public void LoseFood(int food)
    {
        currentFood = Mathf.Max(currentFood - food, 0);
        ShowFood();
    }

    /// <summary>
    /// The bar's maximum follows foodBarMaxValue, which MysteryFruitItemPickUp raises.
    /// </summary>
    void ShowFood()
    {
        if (foodBar != null)
        {
            foodBar.maxValue = foodBarMaxValue;
            foodBar.value = currentFood;
        }
    }
}
