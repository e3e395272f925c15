/*
 * Advances to the next level through LevelChanger's fade when GenerateMainMenuEvent runs.
 */
using UnityEngine;

public class ProductionTitle : MonoBehaviour
{
    private void GenerateMainMenuEvent()
    {
        LevelChanger.instance.FadeToNextLevel();
    }
}
