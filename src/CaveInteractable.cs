/*
 * Interacting fades to levelToLoad, which defaults to 5, marks the cave as entered and flags the
 * player as being mid level transition.
 */
using UnityEngine;

public class CaveInteractable : InteractableObject
{
    public int levelToLoad = 5;
    public override void Interact()
    {
        Debug.Log($"Player interacted with object");
        hasInteracted = true;
        LevelChanger.instance.FadeToLevel(levelToLoad);
        LevelChanger.instance.caveEntered = true;
        Player.instance.levelTransition = true;
    }
}
