using UnityEngine;

/// <summary>
/// Keeps one menu across scenes; later copies destroy themselves.
/// </summary>
public class MenuUI : MonoBehaviour
{
    public static MenuUI poop;
    void Awake()
	{
        if(poop == null)
        {
            poop = this;
        }
        else
        {
            Destroy(gameObject);

            return;
        }
        DontDestroyOnLoad(gameObject);
    } 
}
