/*
 * Interacting fades to the configured level, marks the frog fort as entered on the level changer
 * and flags the player as being mid level transition.
 */
using UnityEngine;

public class FrogFortInteractable : InteractableObject
{
    public int levelToLoad;
    public override void Interact()
    {
        Debug.Log($"Player interacted with object");
        hasInteracted = true;
        LevelChanger.instance.FadeToLevel(levelToLoad);
        LevelChanger.instance.frogFortEntered = true;
        Player.instance.levelTransition = true;
    }
}
