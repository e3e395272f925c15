using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    public Vector2 target;
    public float speed;

    private void Start() 
    {
        // The aim point is read once at spawn; the projectile then stops at that point.
        target = IceGolemAI.instance.shootingDirection;
    }

    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
