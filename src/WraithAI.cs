/*
 * Enemy that follows the base EnemyAI path only while it has a target. On touching an object with
 * a ProneManager, it applies a prone effect for time. If that object also has a
 * BleedDamageManager, it applies a bleed for bleedDamageTime and then destroys itself.
 */
using UnityEngine;
using Pathfinding;

public class WraithAI : EnemyAI
{
    CircleCollider2D bleedCollider2D;
    public int time = 2;
    public int bleedDamageTime = 5;

    public override void Start()
    {
       
        base.Start();
        bleedCollider2D = GetComponent<CircleCollider2D>();
    }

    public override void FixedUpdate()
    {
        if (target != null)
        {
            PathCalculation();
        }
    }

    private void EndOfPath(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D player)
    {
        if (player.GetComponent<ProneManager>() != null)
        {
            player.GetComponent<ProneManager>().ApplyEffect(time);

            if (player.GetComponent<BleedDamageManager>() != null)
            {
                player.GetComponent<BleedDamageManager>().ApplyBleedEffect(bleedDamageTime);
                // The wraith is destroyed only when both managers are present; an object with only
                // a ProneManager gets the prone effect and the wraith stays.
                Destroy(this.gameObject);
            }
        }
    }
}
