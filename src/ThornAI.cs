using UnityEngine;

/// <summary>
/// Flies to the point AcornKnightAI stored when it fired; the point is fixed at spawn.
/// </summary>
public class ThornAI : MonoBehaviour
{
    Vector2 target;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        // Read from the static instance, so it uses the acorn knight that woke last.
        target = AcornKnightAI.instance.shootingDirection;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
