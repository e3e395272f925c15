/*
 * Moves straight toward a fixed point at speed units per second; MoveTowards stops on the point
 * rather than overshooting.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    public Vector2 target;
    public float speed;

    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
