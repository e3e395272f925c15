/*
 * Scene-local dialogue box for the closing conversation, published through the instance set in
 * Awake. It queues and types sentences the same way DialogueManager does. When the queue empties,
 * it hides its panel, fades to level 0 through LevelChanger and resets GameManager.scoreCount to
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EndDialogueManager : MonoBehaviour
{

    public static EndDialogueManager instance;

    private Queue<string> sentences;

    public TextMeshProUGUI dialogueText;
    public Color color;

    public float typingSpeed = 0.005f;

    private void Awake()
    {
        // Each Awake overwrites the static instance, and nothing persists across scenes.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        sentences = new Queue<string>();
        dialogueText.color = color;
    }

    public void StartDialogue(DialogueScript dialogue)
    {
       // The panel is the first child of this object.
       transform.GetChild(0).gameObject.SetActive(true);


        sentences.Clear();

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        // An empty dialogue ends at once, which immediately starts the fade to level 0.
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }
        string sentence = sentences.Dequeue();
        // Stops the previous typing coroutine before the next sentence starts.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return new WaitForSeconds(typingSpeed);
        }
    }

    void EndDialogue()
    {
        transform.GetChild(0).gameObject.SetActive(false);

        LevelChanger.instance.FadeToLevel(0);

        GameManager.instance.scoreCount = 0;
        

        Debug.Log("End of conversation");
    }
}
