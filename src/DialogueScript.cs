/*
 * Serializable data for one conversation: a name, an optional speaker portrait and the sentences,
 * shown in order.
 */
using UnityEngine;

[System.Serializable]

public class DialogueScript 
{
    public string name;

    public Sprite personTalking;

    [TextArea(3, 10)]
    public string[] sentences;
    
}
