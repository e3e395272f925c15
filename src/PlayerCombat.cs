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
        instance = this;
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

        if (Input.GetButtonDown("Ranged") && nextRangeTime <= 0)
        {
            Throw();
            nextRangeTime = startRangeTime;
        }
        else
        {
            nextRangeTime = Mathf.Max(nextRangeTime - Time.deltaTime, 0);
        }

        if (throwSliderUI != null)
        {
            throwSliderUI.value = startRangeTime - nextRangeTime;
        }
    }

    /// <summary>
    /// Melee runs after every Update: in the frame J is pressed, Bamboo, SmoothRockPTLogic and
    /// SulfurPoolLogic (nextAtkTime &lt;= 0) and the hit itself (CactiSpawnStats and
    /// MushroomKnightStats test nextAtkTime == 0) all see the cooldown at 0; it restarts only after.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetButtonDown("Melee") && nextAtkTime <= 0)
        {
            Attack();
            nextAtkTime = startTime;
        }
        else
        {
            // Clamped so the cooldown settles at exactly 0.
            nextAtkTime = Mathf.Max(nextAtkTime - Time.deltaTime, 0);
        }

        if (meleeSliderUI != null)
        {
            meleeSliderUI.value = startTime - nextAtkTime;
        }
    }

    void Attack()
    {
        PlayerMovement.instance.animator.SetTrigger("Attack");

        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(PlayerMovement.instance.atkPoint.position, attackRange, enemyLayers);
        foreach (Collider2D enemy in hitEnemies)
        {
            EnemyStats enemyStats = enemy.GetComponent<EnemyStats>();
            if (enemyStats != null)
            {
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
