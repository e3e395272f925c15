using UnityEngine;

/// <summary>
/// Flies to the point AcornKnightAI stored when it fired; the point is fixed at spawn.
/// </summary>
public class ThornAI : MonoBehaviour
{
    public Vector2 target;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
