/*
 * Persistent scene-transition controller: a caller asks for a level, the animator plays a
 * fade-out, and OnFadeComplete then loads the stored build index. For transitions flagged on the
 * player, it also repositions the player and runs one-shot arrival dialogue. Entry flags such as
 * caveEntered are set before the fade and cleared once used, so their dialogue and offset apply
 * only to the next arrival. FadeToLevel must run before OnFadeComplete, because only FadeToLevel
 * stores levelToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
    public static LevelChanger instance;
    public Animator animator;
    private int levelToLoad;
    public bool caveEntered = false;
    public bool statueFlashBack = false;
    public bool frogFortEntered = false;
    public bool catHouseEntered = false;
    public bool dockEntered = false;

    [SerializeField] DialogueScript caveDialogue;
    [SerializeField] DialogueScript catDialogue;
    [SerializeField] DialogueScript dockDialogue;
    

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads; any later copy destroys
    /// itself and returns before reaching DontDestroyOnLoad.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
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

    public void FadeToNextLevel()
    {
        FadeToLevel(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void FadeToLevel(int levelIndex)
    {
        if (Player.instance != null)
        {
            // Only build index 2 or higher marks a player transition, so loading index 0 or 1
            // skips the repositioning done after the load.
            if (levelIndex >= 2)
            {
                Player.instance.levelTransition = true;
            }
        }

        animator.SetTrigger("FadeOut");
        levelToLoad = levelIndex;
    }

    void DialogueForScenes()
    {
        if (caveEntered)
        {
            DialogueManager.instance.StartDialogue(ref caveDialogue);
            if (PlayerMovement.instance != null)
            {
                PlayerMovement.instance.sceneMovementChange = true;
                // offsetY has to be set here, before DetermineLevelTransition places the player's
                // first child at (0, offsetY).
                Player.instance.offsetY = -0.5f;
            }
            caveEntered = false;
        }

        if (statueFlashBack)
        {
            if (PlayerMovement.instance != null)
            {
                // This case sets no offsetY, so the value from the previous arrival is kept.
                PlayerMovement.instance.sceneMovementChange = true;
            }
            statueFlashBack = false;
        }

        if (frogFortEntered)
        {
            if (PlayerMovement.instance != null)
            {
                PlayerMovement.instance.sceneMovementChange = true;
                Player.instance.offsetY = -1.05333626f;
            }
            frogFortEntered = false;
        }

        if (catHouseEntered)
        {
            DialogueManager.instance.StartDialogue(ref catDialogue);
            
            if (PlayerMovement.instance != null)
            {
                 PlayerMovement.instance.sceneMovementChange = true;
                 Player.instance.offsetY = 0.44f;
            }
            catHouseEntered = false;
        }

        if (dockEntered)
        {
            DialogueManager.instance.StartDialogue(ref dockDialogue);
            
            if (PlayerMovement.instance != null)
            {
                 PlayerMovement.instance.sceneMovementChange = true;
                 Player.instance.offsetY = 0.32f;
            }
            dockEntered = false;
        }
    }

    void DetermineLevelTransition()
    {
        if (Player.instance != null)
        {
            if (Player.instance.levelTransition)
            {
                // Clearing the flag first makes the repositioning run once per transition.
                Player.instance.levelTransition = false;
                if (GameManager.instance.hasTorch)
                {
                    PlayerMovement.instance.animator.SetBool("torchUsed", true);
                }
                
                DialogueForScenes();
                
                // The player root goes to the origin and its first child sits offsetY from it;
                // after the cat house, for example, that child lands at (0, 0.44), and Y is then
                // frozen.
                Player.instance.transform.position = (Vector2.zero);
                Player.instance.transform.GetChild(0).position = (Vector2.zero + new Vector2(0, Player.instance.offsetY));
                PlayerMovement.instance.rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

    public void OnFadeComplete()
    {
        SceneManager.LoadScene(levelToLoad);
        DetermineLevelTransition();
    }
}
