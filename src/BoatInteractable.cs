/*
 * Interacting fades to the configured level, marks the dock as entered on the level changer and
 * flags the player as being mid level transition.
 */
using UnityEngine;

public class BoatInteractable : InteractableObject
{
    public int levelToLoad;
    public override void Interact()
    {
        Debug.Log($"Player interacted with object");
        hasInteracted = true;
        LevelChanger.instance.FadeToLevel(levelToLoad);
        LevelChanger.instance.dockEntered = true;
        Player.instance.levelTransition = true;
    }
}
