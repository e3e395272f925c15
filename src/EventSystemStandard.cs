/*
 * Keeps the first instance alive across scene loads and destroys any later copy in its Awake, so a
 * single event system persists.
 */
using UnityEngine;

public class EventSystemStandard : MonoBehaviour
{
    public static EventSystemStandard instance;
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
