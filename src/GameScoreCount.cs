/*
 * Copies GameManager's score into the text label every frame and exposes the last awakened
 * instance.
 */
using UnityEngine;
using TMPro; 

public class GameScoreCount : MonoBehaviour
{
    public TextMeshProUGUI scoreCount;
    public static GameScoreCount instance;
    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        scoreCount.text = GameManager.instance.scoreCount.ToString();
    }
}
