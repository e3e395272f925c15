using UnityEngine;

/// <summary>
/// Flies to the point LlamaAI stored when it fired, not to the player's live position.
/// </summary>
public class SpitProjectile : MonoBehaviour
{
    public Vector2 target;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // MoveTowards stops on the target point and never overshoots it.
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
