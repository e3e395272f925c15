/*
 * Keeps the torch unlit in this cave scene and sends the player to level 2 when they touch this
 * trigger. Start records in GameManager whether the torch object is active. Every frame the
 * player's torchUsed flag is forced false, so walking runs at the reduced no-torch speed.
 */
using UnityEngine;

public class TorchHandlerHermCave : MonoBehaviour
{
    public static TorchHandlerHermCave instance;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        //Executes only at start

        if (TorchManager.instance != null)
        {
            //checks if gameObject inside TorchManager is active then returns a bool
            if (TorchManager.instance.transform.GetChild(0).gameObject.activeSelf)
            {
                GameManager.instance.hasTorch = true;
            }
            else
            {
                GameManager.instance.hasTorch = false;
            }
            PlayerMovement.instance.animator.SetBool("torchUsed", false);
        }
    }

    private void Update()
    {

        if (PlayerMovement.instance != null)
        {
            PlayerMovement.instance.animator.SetBool("torchUsed", false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>() != null)
        {
            // Fades to level 2, clears sceneMovementChange, marks the level transition and zeroes
            // offsetY.
            LevelChanger.instance.FadeToLevel(2);
            PlayerMovement.instance.sceneMovementChange = false;
            Player.instance.levelTransition = true;
            Player.instance.offsetY = 0;
        }
    }
}
