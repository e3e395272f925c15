using UnityEngine;

/// <summary>
/// The stick walls of the scene. A wall is built while its child 0 is active; child 0 of that is
/// the aim point enemies go for and hit.
/// </summary>
public class StickWallArray : MonoBehaviour
{
    public static StickWallArray instance;
    public GameObject[] stickWalls = new GameObject[0];

    void Awake()
    {
        instance = this;
    }
}
