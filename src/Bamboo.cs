/*
 * Spawns a bamboo item at this spot each time the player presses J within atkRange while the
 * combat attack cooldown is at or below zero.
 */
using UnityEngine;

public class Bamboo : MonoBehaviour
{
    [SerializeField]
   private float atkRange;
    private PlayerMovement player;
    private PlayerCombat playerCombat;
    [SerializeField]
    private GameObject bambooItem;


    // Start is called before the first frame update
    void Start()
    {
        // Both are read from the singletons only once; if either is null at Start, Update never
        // spawns anything.
        player = PlayerMovement.instance;
        playerCombat = PlayerCombat.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if(player != null)
        {
            if (Vector2.Distance(transform.position, player.transform.position) <= atkRange)
            {
                if (player != null && playerCombat != null)
                {
                    // Each key press spawns one item, and this stalk is not used up, so it can be
                    // harvested repeatedly.
                    if (Input.GetKeyDown(KeyCode.J) && playerCombat.nextAtkTime <= 0)
                    {
                        Instantiate(bambooItem, transform.position, Quaternion.identity);
                    }
                }
            }
        }
        
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, atkRange);
    }

}
