/*
 * Keeps the first menu instance alive across scene loads and destroys any later copy in its Awake.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour
{
    public static MenuUI instance;
    void Awake()
	{
        if(instance == null)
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
}
