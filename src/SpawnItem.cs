/*
 * Base behaviour for inventory items that can be dropped beside the player or used. Start finds
 * the object tagged Player and this object's AudioSource. SpawnDroppedItem first works out an
 * offset from the player's animator facing and then instantiates the item prefab at that point.
 * Use plays the sound, hides the item's Image and destroys the object once the clip ends, or after
 * 0.1 s if there is no audio. Subclasses extend these methods by calling the base versions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnItem : MonoBehaviour
{
    public GameObject item;
    public Transform player;

    /// <summary>
    /// Set by CalculateItemSpawn just before each drop; being fields, the offsets persist from one
    /// drop to the next.
    /// </summary>
    public float offsetX;
    public float offsetY;

    public AudioSource useAudio;

    /// <summary>
    /// Each item's Awake overwrites this, so it holds whichever item woke last.
    /// </summary>
    public static SpawnItem instance;

    void Awake()
    {
        instance = this;
    }

    public virtual void Start()
    {
        // An object tagged Player must exist when Start runs, because .transform is read straight
        // from the search result.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        useAudio = GetComponent<AudioSource>();
    }



    public virtual void SpawnDroppedItem()
    {
        CalculateItemSpawn();

        Vector2 position = new Vector2(player.position.x + offsetX, player.position.y + offsetY);
        Instantiate(item, position, Quaternion.identity);
    }

    public virtual void Use()
    {
        Debug.Log("item was used");

        if (useAudio != null)
        {
            useAudio.Play();
        }
 

        //Hides item when used
        GetComponent<Image>().enabled = false;

        if (useAudio != null)
        {
            // Destruction is delayed by the clip length, so the sound finishes while the hidden
            // Image keeps the item out of sight.
            Destroy(this.gameObject, useAudio.clip.length);
        }
        else
        {
            Destroy(this.gameObject, 0.1f);
        }
    }

    /// <summary>
    /// Places the drop 2.5 units toward the facing read from the animator; a new facing clears the
    /// other axis, and with no facing the earlier direction carries over.
    /// </summary>
    void CalculateItemSpawn()
    {
        float idleAnimationCondition = PlayerMovement.instance.animator.GetFloat("Speed");
        float horizontalAnimationCondition = PlayerMovement.instance.animator.GetFloat("Horizontal");
        float verticalAnimationCondition = PlayerMovement.instance.animator.GetFloat("Vertical");

        float itemOffsetSpawn = 2.5f;
        // Speed values other than exactly 0 or 1 leave the offsets as they were. The checks run
        // left, down, right, up, so Horizontal -1 together with Vertical 1 drops the item to the
        // left.
        if (idleAnimationCondition == 0 || idleAnimationCondition == 1)
        {
            //left
            if (horizontalAnimationCondition == -1)
            {
                offsetX = -itemOffsetSpawn;
                offsetY = 0;
            }

            //down
            else if (verticalAnimationCondition == -1)
            {
                offsetY = -itemOffsetSpawn;
                offsetX = 0;
            }

            //right
            else if (horizontalAnimationCondition == 1)
            {
                offsetX = itemOffsetSpawn;
                offsetY = 0;
            }

            //up
            else if (verticalAnimationCondition == 1)
            {
                offsetY = itemOffsetSpawn;
                offsetX = 0;
            }
        }
    }
}
