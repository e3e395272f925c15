/*
 * Picks an x offset of minus armDistance when the player movement copied once in Start has a y of
 * exactly 1, otherwise plus armDistance.
 */
using UnityEngine;

public class TorchMovement : MonoBehaviour
{
    public float armDistance = 1f;
    Vector2 playerMovement;
    Vector2 torchPos;
    void Start()
    {
        playerMovement = PlayerMovement.instance.movement;
    }

    void Update()
    {
        if (playerMovement.y == 1)
        {
            torchPos.x = -armDistance;
        }
        else
        {
            torchPos.x = armDistance;
        }
    }
}
