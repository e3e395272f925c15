using UnityEngine;
using UnityEngine.SceneManagement;

public class EndConfirmation : MonoBehaviour
{
    /// <summary>
    /// Fades back to the production scene (build index 0), as EndDialogueManager ends the game.
    /// </summary>
    private void Event()
    {
        LevelChanger.instance.FadeToLevel(0);
    }

}
