/*
 * Keeps GameManager's audio source muted by setting its volume to zero at start and again every
 * frame, which overrides any other change.
 */
using UnityEngine;

public class ThemeMusicPlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.audioClip.volume = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.audioClip.volume = 0.0f;
        }
    }
}
