/*
 * Main menu button handlers: play fades to the next build index, and quit closes the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        if (LevelChanger.instance != null)
        {
            LevelChanger.instance.FadeToNextLevel();
        }
    }

    public void QuitGame()
    {
        Debug.Log("Player Quit");
        Application.Quit();
    }

}
