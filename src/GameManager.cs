/*
 * Acts as the persistent hub for counters, flags and unlocks that other scripts read and write.
 * Each frame it syncs the key flag, cycles music on Mute, tracks whether bait exists, grants extra
 * lives from score and runs the first-play tutorial. The tutorial is a step index that shows the
 * next dialogue sentence when the player performs the matching input. Once the tutorial ends,
 * playAmount rises and the key and fruit pickups are spawned once.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    [Space]
    [Header("Counters/Misc. Management")]
    public float moveSpeed = 4f;
    [SerializeField] float startReadTime = 5;


    [Header("Alternate Scene Achievements")]
    public bool hasHermGem;
    public bool hasFrogLegs;
    public bool hasKey;
    public bool foundMiyazaki;
    public int keyCount;
    public int scoreCount;
    public int leatherButtonCount;
    public int tuneCount;
    public AudioSource audioClip;
    float volume;
    public bool hasTorch;

    public int playAmount;
    int tutorialIndex;
    float readTime;

    [Space]
    [Header("Unlock Areas")]
    public bool destroyedStatue;
    public bool destroyedNewArea1;
    public bool destroyedNewArea2;
    public bool destroyedTutorialArea;

    [Space]
    [Header("Tutorial Dialogue")]
    public DialogueScript dialogueScript;
    [SerializeField] int tutorialDialogueIndex;
    public int storyDialogueIndex;


    [Header("Extra Life")]
    [SerializeField] int extraLifeScoreAmount = 5;
    [SerializeField] int extraLifeRate = 10;
    public int extraLifeCount;

    public int torchDurability = 1;
    [Space]
    [Header("Upgrades/Spawns")]
    public int torchUseCount;

    public int stickCount;

    [SerializeField] private AudioClip[] ambientNoise;
    public float ambientVolume, guitarVolume;

    public Transform keySpawn;
    public GameObject keyItemPickup;
    public GameObject fruitPickup;
    public Transform fruitSpawn;
    public bool hasFruitThing;
    public int fruitCount;

    public bool baitPlaced;
    public int baitCount;

    public int animalEyeCount;
    public int potassiumNitrateCount;
    public int sulferCount;
    public int bambooCount;

    public List<EnemyAI> enemyAIs = new List<EnemyAI>();

    public GameObject continueButton, craftingMenuQuibbJournalButton;
    public GameObject magicProjectile;

    void Start()
    {
        volume = audioClip.volume;
        readTime = startReadTime;
        // This is a fixed child path under the dialogue manager, so changing that hierarchy breaks
        // the lookup.
        continueButton = DialogueManager.instance.gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).gameObject; 
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.Log("More than one instance found");
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }


    void DeterminePlaythrough()
    {
        // playAmount stays 0 until step 9 runs, so every frame of the first play enters this
        // branch.
        if (playAmount == 0)
        {
            // Whenever the dialogue box is hidden, the tutorial dialogue starts over and the step
            // resets to 0. With no DialogueManager, DialogueDisplayed returns true and nothing
            // starts.
            if ( this.DialogueDisplayed() == false)
            {
                DialogueManager.instance.StartDialogue(ref dialogueScript);
                // Hiding the continue button means sentences advance only through the actions
                // checked below.
                continueButton.SetActive(false);
                tutorialDialogueIndex = 0;
            }

            if (DialogueManager.instance != null)
            {
                if (tutorialDialogueIndex == 0)
                {
                    if (PlayerMovement.instance != null && PlayerMovement.instance.animator.GetFloat("Speed") > 0)
                    {
                        DialogueManager.instance.DisplayNextSentence();
                        tutorialDialogueIndex++;
                    }
                }
                else if (tutorialDialogueIndex == 1)
                {
                    // Step 1 needs the Ranged button pressed while moving, both in the same frame.
                    if (PlayerMovement.instance != null && Input.GetButtonDown("Ranged") && PlayerMovement.instance.animator.GetFloat("Speed") > 0)
                    {
                        DialogueManager.instance.DisplayNextSentence();
                        tutorialDialogueIndex++;
                    }

                }
                else if (tutorialDialogueIndex == 2)
                {
                    if (Input.GetButtonDown("Melee"))
                    {
                        tutorialDialogueIndex++;
                        DialogueManager.instance.DisplayNextSentence();
                    }
                }
                else if (tutorialDialogueIndex == 3)
                {
                    if (Input.GetButtonDown("Block"))
                    {
                        tutorialDialogueIndex++;
                        DialogueManager.instance.DisplayNextSentence();
                    }
                }
                else if (tutorialDialogueIndex == 4)
                {
                    if (Input.GetButtonDown("Dodge"))
                    {
                        DialogueManager.instance.DisplayNextSentence();
                        tutorialDialogueIndex++;
                    }
                }
                else if (tutorialDialogueIndex == 5)
                {
                    if (Input.GetKeyDown(KeyCode.I))
                    {
                        DialogueManager.instance.DisplayNextSentence();
                        tutorialDialogueIndex++;
                    }

                }

                else if (tutorialDialogueIndex == 6)
                {
                    if (Input.GetKeyDown(KeyCode.Tab))
                    {
                        tutorialDialogueIndex++;
                        DialogueManager.instance.DisplayNextSentence();
                    }

                }

                else if (tutorialDialogueIndex == 7)
                {
                    // Any one of these keys advances step 7.
                    if (Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.M) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        DialogueManager.instance.DisplayNextSentence();
                        tutorialDialogueIndex++;
                    }

                }
                else if (tutorialDialogueIndex == 8)
                {
                    // Step 8 only advances the index and shows no sentence.
                    if (Input.GetKeyDown(KeyCode.Q))
                    {
                        tutorialDialogueIndex++;
                    }
                }

                else if (tutorialDialogueIndex == 9)
                {
                    // Step 9 needs no input. It hides the dialogue box, leaves the index at 10 and
                    // raises playAmount, which ends the first-play branch from the next frame.
                    DialogueManager.instance.gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                    tutorialDialogueIndex++;
                    playAmount++;
                    continueButton.SetActive(true);
                }

            }
        }
        else if (this.playAmount > 0 && tutorialDialogueIndex == 10 && PlayerStats.instance.keyState == false)
        {
            // Runs only with the index at 10 and keyState false. Setting keyState right after
            // means the key and fruit spawn once.
            Instantiate(keyItemPickup, keySpawn.position, Quaternion.identity);
            Instantiate(fruitPickup, fruitSpawn.position, Quaternion.identity);
            PlayerStats.instance.keyState = true;
        }
    }

    /// <summary>
    /// Reports whether the dialogue box object is active. With no DialogueManager it returns true,
    /// so DeterminePlaythrough starts no dialogue.
    /// </summary>
    public bool DialogueDisplayed()
    {
        if(DialogueManager.instance != null)
        {
            if (DialogueManager.instance.transform.GetChild(0).GetChild(0).gameObject.activeSelf == true)
            {
                return true;
            }
            else
            {
                return false; 
            }       
        }
        else
        {
            return true; 
        }
    }

    void DetermineKeyCount()
    {
        // hasKey mirrors keyCount every frame, so setting hasKey directly is overwritten on the
        // next Update.
        if(keyCount > 0)
        {
            hasKey = true; 
        }
        else
        {
            hasKey = false; 
        }
    }

    void DetermineBaitPresence()
    {
        // Bait.instance is a Unity object, so once the bait is destroyed it compares equal to null
        // and the flag clears.
        if(Bait.instance != null)
        {
            baitPlaced = true;
        }
        if(Bait.instance == null)
        {
            baitPlaced = false; 
        }
    }

    void DetermineMusicVolume()
    {
        // Mute cycles through three states. From 0 it plays the second ambient clip at
        // ambientVolume, from 1 the first clip at guitarVolume, and from 2 it silences by setting
        // volume to 0 without stopping playback, then returns to 0.
        if (Input.GetButtonDown("Mute") && tuneCount == 0)
        {
            audioClip.clip = ambientNoise[1];
            tuneCount++;
            audioClip.Play();
            audioClip.volume = ambientVolume;
        }

        else if (Input.GetButtonDown("Mute") && tuneCount == 1)
        {
            audioClip.clip = ambientNoise[0];
            tuneCount++;
            audioClip.Play();
            audioClip.volume = guitarVolume;

        }
        else if (Input.GetButtonDown("Mute") && tuneCount == 2)
        {
            audioClip.volume = 0;
            tuneCount = 0;
        }
    }

    void Update()
    {
        DetermineKeyCount();
        DetermineMusicVolume();
        DetermineBaitPresence();
        ExtraLife();
        DeterminePlaythrough();
        
    }


    void ExtraLife()
    {
        // Grants at most one life per frame. With the defaults 5 and 10, lives come at scores 5,
        // 15 and 25. A jump from 4 to 20 grants one life this frame and another the next.
        if (scoreCount >= extraLifeScoreAmount)
        {
            extraLifeCount++;
            extraLifeScoreAmount += extraLifeRate;
        }
    }

    public void DestroyTutorialArea()
    {
        // The flag is only ever set here, never cleared.
        if (destroyedTutorialArea == false)
        {
            destroyedTutorialArea = true;
        }
    }
}
