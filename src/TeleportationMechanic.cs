/*
 * Moves the player between cage spawn points. The points are filled from this object's children at
 * start. Each Teleportation call picks a new point within the group of four that the current index
 * belongs to, moves the player there and fires LevelChanger's Teleport trigger.
 */
using UnityEngine;

public class TeleportationMechanic : MonoBehaviour
{
    public static TeleportationMechanic instance;
    public int index = 3;
    public Transform[] spawnPoints;
    [Space]
    [SerializeField] Transform player;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        player = PlayerMovement.instance.randy;
        for (int i = 0; i < transform.childCount; i++)
        {
            // spawnPoints must already hold at least childCount slots in the inspector, because
            // this loop only fills existing slots.
            spawnPoints[i] = transform.GetChild(i);
        }
    }

    public void Teleportation()
    {
        try
        {
            if (spawnPoints.Length > 0)
            {
                //Level 1 Cage swap
                if (index >= 0 && index <= 3)
                {
                    // One of the group's other three points, so from index 3 the new index is 0, 1
                    // or 2.
                    index = (index + Random.Range(1, 4)) % 4;
                }
                else if (index >= 4 && index <= 7)
                {
                    index = 4 + (index + Random.Range(1, 4)) % 4;
                }
                else if (index >= 8 && index <= 11)
                {
                    index = 8 + (index + Random.Range(1, 4)) % 4;
                }
                player.position = spawnPoints[index].position;

                //Teleport FX
                LevelChanger.instance.animator.SetTrigger("Teleport");
            }

        }
        catch (MissingReferenceException e)
        {
            Debug.Log("Missing reference " + e);
        }
    }
}
