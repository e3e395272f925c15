/*
 * Keyboard-driven pause and crafting menus that share one static paused flag: Escape opens the
 * pause menu, Q opens or closes the crafting menu, and both keys are ignored while the death menu
 * shows. Pause and Resume stop and restart game time, toggle the cursor and hide or show the
 * health bar. The UI selection moves between the bait button and the item slot so keyboard
 * navigation always has a target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour
{
    public static bool gameIsPaused; 
    public static PauseMenu instance;
    public GameObject pauseMenuUI;
    public GameObject craftingMenuUI;
    public GameObject deathMenuUI;
    public GameObject itemSlot;
    public GameObject baitItem;
    private int scoreAmount = 1;
    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Escape only opens the menu; closing it goes through Resume.
        if (Input.GetKeyDown(KeyCode.Escape) && !PlayerStats.instance.deathMenuUI.activeSelf)
        {
            {
                //Sets the pauseMenu active if PauseMenu is not open
                if (!gameIsPaused)
                {
                    Pause();
                    pauseMenuUI.SetActive(true);
                }
            }
        }
        
        if (Input.GetKeyDown(KeyCode.Q) && !PlayerStats.instance.deathMenuUI.activeSelf)
        {
            //Sets the craftingMenu active if the game is not paused
            if (!gameIsPaused)
            {
                Pause();
                craftingMenuUI.SetActive(true);
                
                //Sets the new Selected gameObject in the event Unity loses track of the selected button
                EventSystem.current.SetSelectedGameObject(baitItem);
            }
            //If the crafting menu is open, close the craftingMenu
            else if (gameIsPaused && craftingMenuUI.activeSelf)
            {
                // Q leaves the pause menu alone; it closes only the crafting menu.
                Resume();
                craftingMenuUI.SetActive(false);
                
                // Sets the Selected gameObject back to the item slot when the menu loses focus
                EventSystem.current.SetSelectedGameObject(itemSlot);
            }
        }
        
    }

    public void Resume()
    {
        //Sets the Selected gameObject back to the item slot when the menu loses focus
        EventSystem.current.SetSelectedGameObject(itemSlot);
        Time.timeScale = 1;
        gameIsPaused = false;
        Cursor.visible = false;
        pauseMenuUI.SetActive(false);
        PlayerStats.instance.healthbar.gameObject.SetActive(true);
    }
    
    void Pause()
    {
        // A time scale of zero stops everything driven by scaled game time until Resume sets it
        // back to one.
        Time.timeScale = 0;
        gameIsPaused= true;
        Cursor.visible = true;
        PlayerStats.instance.healthbar.gameObject.SetActive(false);
    }

    public void Restart()
    {
        //Sets the Selected gameObject back to the item slot when the menu loses focus
        EventSystem.current.SetSelectedGameObject(itemSlot);

        // A positive score is reset to zero and then lowered by scoreAmount; any other score just
        // loses scoreAmount. So 7 becomes -1, 0 becomes -1, and -3 becomes -4.
        if (GameManager.instance.scoreCount > 0)
        {
            GameManager.instance.scoreCount = 0;
            //Player pays a penalty for dying (score deduction)
            GameManager.instance.scoreCount -= scoreAmount;
        }
        else
        {
            GameManager.instance.scoreCount -= scoreAmount;
        }
            
    }

    public void QuitGame()
    {
        Time.timeScale = 1;
        Application.Quit();
        Debug.Log("Player QUIT");
    }
    
}
