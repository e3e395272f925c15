using UnityEngine;
using UnityEngine.SceneManagement;

public class EndConfirmation : MonoBehaviour
{
    /// <summary>
    /// Starts the fade and loads the production scene straight away, so the fade may not finish.
    /// </summary>
    private void Event()
    {
        LevelChanger.instance.animator.SetTrigger("FadeOut");
        SceneManager.LoadScene("ProductionScene");
    }

}
