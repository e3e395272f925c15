/*
 * Persistent dialogue box for the whole game. Only the first instance survives scene loads.
 * StartDialogue sets the speaker portrait, opens the panel and queues the sentences.
 * DisplayNextSentence types one sentence at a time, letter by letter, and counts how many have
 * been shown. When the queue runs out, EndDialogue hides the panel and moves UI selection to the
 * item slot. It also clears the player's DialogueDisplayed animator flag and advances
 * GameManager.storyDialogueIndex, which unlocks the journal button once. The portrait, continue
 * button and panel are found through fixed child index paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DialogueManager : MonoBehaviour
{

    /// <summary>
    /// Filled by StartDialogue and drained one entry per DisplayNextSentence call.
    /// </summary>
    private Queue<string> sentences;

    public GameObject continueButton;

    public static DialogueManager instance;
    public TextMeshProUGUI dialogueText;
    public Color color;
    public float typingSpeed = 0.005f;
    public GameObject itemSlot;
    public GameManager gameManager;
    bool journalActivated;
    [SerializeField]
    private int journalUnlockAmount = 5;

    /// <summary>
    /// Counts the sentences shown in the current conversation and is reset to 0 when it ends.
    /// </summary>
    public int sentenceCount;
    public Sprite randySprite;

    private void Awake()
    {
        // Later copies destroy themselves and return before DontDestroyOnLoad, so only the first
        // manager persists.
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
    // Start is called before the first frame update
    void Start()
    {
        sentences = new Queue<string>();
        dialogueText.color = color;

        

        // Third child of the nested dialogue container; this replaces any value assigned in the
        // inspector.
        continueButton = gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).gameObject;
        gameManager = GameManager.instance;
    }

    public void StartDialogue(ref DialogueScript dialogue)
    {
        // A dialogue with no portrait falls back to randySprite.
        if(dialogue.personTalking == null)
        {
            gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = randySprite;
        }
        else
        {
            gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = dialogue.personTalking;
        }

        EventSystem.current.SetSelectedGameObject(continueButton);

        transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

        // Discards sentences left over from a conversation that was interrupted.
        sentences.Clear();

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        // A dialogue with no sentences closes right after opening and still advances
        // storyDialogueIndex through EndDialogue.
        if (sentences.Count == 0)
        {
            EndDialogue();
            sentenceCount = 0;
            return;
        }
        sentenceCount++;
        string sentence = sentences.Dequeue();
        // Stops the typing coroutine of the previous sentence so that two coroutines never write
        // into the text at once.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // One wait per letter, so a 40-letter sentence takes at least 40 × 0.005 = 0.2 s.
            yield return new WaitForSeconds(typingSpeed);
        }
    }

    void EndDialogue()
    {
        transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(itemSlot);
        if(PlayerMovement.instance != null)
        {
            PlayerMovement.instance.animator.SetBool("DialogueDisplayed", false);
        }
        


        // Runs at the end of every conversation, so each finished dialogue advances the story
        // index by one.
        UnlockItem();

        Debug.Log("End of conversation");
    }

    void UnlockItem()
    {
        //Goes to next item to be unlocked
        gameManager.storyDialogueIndex++;

        // With journalUnlockAmount 5, the button is shown when the index reaches 5;
        // journalActivated stops it from being set again.
        if(gameManager.storyDialogueIndex >= journalUnlockAmount && journalActivated == false)
        {
            gameManager.craftingMenuQuibbJournalButton.SetActive(true);
            journalActivated = true;
        }

        


    }
}
