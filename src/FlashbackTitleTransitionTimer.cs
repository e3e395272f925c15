/*
 * Counts readTime down by frame time while a level changer exists and requests the next level once
 * the time runs out. The transition flag stops the request from repeating.
 */
using UnityEngine;

public class FlashbackTitleTransitionTimer : MonoBehaviour
{
    public float readTime = 5f;

    bool transition;
    void Update()
    {
        if(LevelChanger.instance != null)
        {
            if(readTime <= 0 && !transition)
            {
                LevelChanger.instance.FadeToNextLevel();
                transition = true;
            }

            else
            {
                readTime -= Time.deltaTime;
            }
        } 
    }
}
