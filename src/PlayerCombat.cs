using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Melee on Melee, a thrown weapon on Ranged, and a guard while Block is held.
/// </summary>
public class PlayerCombat : MonoBehaviour
{
    public static PlayerCombat instance;

    [Header("Melee")]
    public int attackDamage = 20;
    public float attackRange = 0.5f;
    public LayerMask enemyLayers = ~0;
    public float nextAtkTime;
    public float startTime = 2f;
    public Slider meleeSliderUI;

    [Header("Ranged")]
    public GameObject thrownWeapon;
    public float thrownWeaponSpeed = 10f;
    float nextRangeTime;
    public float startRangeTime = 3f;
    public Slider throwSliderUI;

    public bool isBlocking;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (meleeSliderUI != null)
        {
            meleeSliderUI.maxValue = startTime;
            meleeSliderUI.value = startTime;
        }
        if (throwSliderUI != null)
        {
            throwSliderUI.maxValue = startRangeTime;
            throwSliderUI.value = startRangeTime;
        }
    }

    void Update()
    {
        isBlocking = Input.GetButton("Block");
        nextRangeTime = Cooldown(Input.GetButtonDown("Ranged"), nextRangeTime, startRangeTime, throwSliderUI, Throw);
    }

    /// <summary>
    /// Melee runs after every Update: in the frame J is pressed, Bamboo, SmoothRockPTLogic and
    /// SulfurPoolLogic (nextAtkTime &lt;= 0) and the hit itself (CactiSpawnStats and
    /// MushroomKnightStats test nextAtkTime == 0) all see the cooldown at 0; it restarts only after.
    /// </summary>
    void LateUpdate()
    {
        nextAtkTime = Cooldown(Input.GetButtonDown("Melee"), nextAtkTime, startTime, meleeSliderUI, Attack);
    }

    /// <summary>
    /// A press with the cooldown spent runs the action (which still reads the old, spent value),
    /// then the cooldown restarts; otherwise it counts down, clamped so it settles at exactly 0.
    /// The bar fills as the cooldown recharges. Returns the time left.
    /// </summary>
    float Cooldown(bool pressed, float timeLeft, float cooldown, Slider bar, System.Action action)
    {
        if (pressed && timeLeft <= 0)
        {
            action();
            timeLeft = cooldown;
        }
        else
        {
            timeLeft = Mathf.Max(timeLeft - Time.deltaTime, 0);
        }

        if (bar != null)
        {
            bar.value = cooldown - timeLeft;
        }
        return timeLeft;
    }

    void Attack()
    {
        PlayerMovement.instance.animator.SetTrigger("Attack");

        // An enemy with several colliders is still hit once per swing.
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(PlayerMovement.instance.atkPoint.position, attackRange, enemyLayers);
        List<EnemyStats> hit = new List<EnemyStats>();
        foreach (Collider2D enemy in hitEnemies)
        {
            EnemyStats enemyStats = enemy.GetComponent<EnemyStats>();
            if (enemyStats != null && !hit.Contains(enemyStats))
            {
                hit.Add(enemyStats);
                enemyStats.TakeDamage(attackDamage);
            }
        }
    }

    /// <summary>
    /// Throws toward the facing the animator holds; before the first step that is down.
    /// </summary>
    void Throw()
    {
        Animator animator = PlayerMovement.instance.animator;
        Vector2 direction = new Vector2(animator.GetFloat("Horizontal"), animator.GetFloat("Vertical")).normalized;
        if (direction == Vector2.zero)
        {
            direction = Vector2.down;
        }

        GameObject weapon = Instantiate(thrownWeapon, PlayerMovement.instance.atkPoint.position, Quaternion.identity);
        weapon.GetComponent<Rigidbody2D>().velocity = direction * thrownWeaponSpeed;
    }
}
