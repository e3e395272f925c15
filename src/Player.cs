/*
 * Persistent player singleton that survives scene loads. In Start it caches the GameManager,
 * PlayerStats, PlayerMovement and PlayerCombat singletons.
 */
using UnityEngine;
using TMPro;

public class Player : MonoBehaviour
{
    public static Player instance;
    public int health;
    public int food;
    public float offsetY;
    public bool levelTransition;

    private GameManager gameManager;
    private PlayerStats playerStats;
    private PlayerMovement playerMovement;
    private PlayerCombat playerCombat;

    private void Awake()
    {
        // Later copies destroy themselves and return before DontDestroyOnLoad, so one player
        // object persists.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        // Read in Start rather than Awake, so singletons loaded with the player have already set
        // their instances.
        gameManager = GameManager.instance;
        playerStats = PlayerStats.instance;
        playerMovement = PlayerMovement.instance;
        playerCombat = PlayerCombat.instance;
    }
}
