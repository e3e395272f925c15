/*
 * At scene start, destroys each blocking area that GameManager marks as destroyed, so areas
 * unlocked earlier stay open. With no GameManager, all three areas stay in place.
 */
using UnityEngine;

public class UnlockAreaManager : MonoBehaviour
{
    public GameObject newArea1;
    public GameObject newArea2;
    public GameObject tutorialArea;

    void Start()
    {
        if (GameManager.instance != null)
        {
            if (GameManager.instance.destroyedNewArea1)
            {
                Destroy(newArea1);
            }
            if (GameManager.instance.destroyedNewArea2)
            {
                Destroy(newArea2);
            }
            if (GameManager.instance.destroyedTutorialArea)
            {
                Destroy(tutorialArea);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
