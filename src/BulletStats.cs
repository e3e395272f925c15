/*
 * An enemy-stat object whose death spawns sparks at its position and rotation and then removes it.
 */
using UnityEngine;

public class BulletStats : EnemyStats
{
    public GameObject sparks;
    public override void Die()
    {
        Instantiate(sparks, transform.position, transform.rotation);

        Destroy(gameObject);
    }
}
