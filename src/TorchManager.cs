/*
 * Shows, hides and rotates the carried torch under this object every frame, driven by the player's
 * animator. The animator bool "torchUsed" is the only state that decides visibility, so other code
 * switches the torch on by setting that bool. The first child is the torch sprite and its own
 * first child is the light, and the two are switched together.
 */
using UnityEngine;

public class TorchManager : MonoBehaviour
{

    public static TorchManager instance;
    public bool torchIsUsed = false;
    
    public Transform torchParent;

    public PlayerMovement player;

    /// <summary>
    /// A later copy leaves the static reference on the first instance and stays alive.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (PlayerMovement.instance != null)
        {
            player = PlayerMovement.instance;
        
        }

        //Sets all torch gameObjects to false
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every child starts hidden, so a scene shows no torch until the animator bool turns
            // it on.
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        //Changes torchIsUsed bool to true if torch is used in player's inventory
        DetermineTorchState();
        //If the torchIsUsed bool is false, make the torch sprites disappear
        TorchDisabled();
        //If the torchIsUsed bool is true, make the torch sprites appear
        TorchEnabled();
        //Moves the torch in accordance with the player's sprite
        TorchPosition();
    }

    void DetermineTorchState()
    {
        if (PlayerMovement.instance != null)
        {
            torchIsUsed = PlayerMovement.instance.animator.GetBool("torchUsed");
        }
        
    }

    /// <summary>
    /// Only one of TorchDisabled and TorchEnabled acts in a frame, since they test opposite values
    /// of the same flag.
    /// </summary>
    public void TorchDisabled()
    {
        if (torchIsUsed == false)
        {
            //Turn off torch in scene
            transform.GetChild(0).gameObject.SetActive(false);
            //Turn off torch light source
            transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void TorchEnabled()
    {
        if (torchIsUsed == true)
        {
            //Turn on torch in scene
            transform.GetChild(0).gameObject.SetActive(true);
            //Turn on torch light source
            transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    void TorchPosition()
    {
        //Moves the torch in accordance with the player's sprite
        if (PlayerMovement.instance != null)
        {
            float speed = PlayerMovement.instance.animator.GetFloat("Speed");
            
            //Flips the torch according to the player's position
            if (PlayerMovement.instance.animator.GetFloat("Vertical") == 1)
            {
                // The comparison is exact, so only a Vertical value of exactly 1 turns this object
                // and the torch by 180 degrees; any other value, such as 0.99, resets both to no
                // rotation.
                transform.localRotation = Quaternion.Euler(0, 0, 180);
                    
                transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, 180);
                if (speed == 0)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 180);
                    transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, 180);
                }
            }
            else
            {
                //If the player is not walking up then the torch should stay the same
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
}
