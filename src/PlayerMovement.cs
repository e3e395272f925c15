using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the player's body from the Horizontal/Vertical axes and rolls on Dodge.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement instance;

    public Transform randy;
    public SpriteRenderer randySprite;
    public Rigidbody2D rb;
    public Animator animator;
    public Transform atkPoint;
    public Slider rollSliderUI;

    public Vector2 movement;
    public float moveSpeedPlaceHolder = 4f;
    public bool isHiding;
    public bool sceneMovementChange;

    [Header("Roll")]
    public float startRollWaitTime = 2f;
    public float rollTime = 0.25f;
    public float rollSpeedMultiplier = 3f;
    float rollWaitTime;
    float rollTimeLeft;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        randy = transform;
        randySprite = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        if (rollSliderUI != null)
        {
            rollSliderUI.maxValue = startRollWaitTime;
            rollSliderUI.value = startRollWaitTime;
        }
    }

    void Update()
    {
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        // Side-view scenes move on X only (LevelChanger froze Y on arrival); top-down scenes free
        // Y again.
        if (sceneMovementChange)
        {
            movement.y = 0;
        }
        else
        {
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        // A hidden player stays in the hiding spot so YARStealthMechanic can bring them back.
        if (isHiding)
        {
            movement = Vector2.zero;
        }

        // Facing is only written while moving, so it stays -1/0/1 and keeps the last direction at
        // rest; Speed is 0 at rest, 1 straight and 2 diagonal.
        if (movement != Vector2.zero)
        {
            animator.SetFloat("Horizontal", movement.x);
            animator.SetFloat("Vertical", movement.y);
        }
        animator.SetFloat("Speed", movement.sqrMagnitude);

        if (Input.GetButtonDown("Dodge") && rollWaitTime <= 0)
        {
            rollTimeLeft = rollTime;
            rollWaitTime = startRollWaitTime;
        }
        else
        {
            rollWaitTime = Mathf.Max(rollWaitTime - Time.deltaTime, 0);
            rollTimeLeft -= Time.deltaTime;
        }

        // The bar fills back up as the roll recharges.
        if (rollSliderUI != null)
        {
            rollSliderUI.value = startRollWaitTime - rollWaitTime;
        }
    }

    /// <summary>
    /// A roll multiplies the current speed, so anything that froze the player (speed 0) also stops
    /// rolls.
    /// </summary>
    void FixedUpdate()
    {
        float speed = moveSpeedPlaceHolder;
        if (rollTimeLeft > 0)
        {
            speed *= rollSpeedMultiplier;
        }
        rb.MovePosition(rb.position + movement * speed * Time.fixedDeltaTime);
    }
}
