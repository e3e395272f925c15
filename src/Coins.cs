/*
 * A boss touching this trigger loses its invulnerability, and an animation event destroys the
 * object.
 */
using UnityEngine;

public class Coins : MonoBehaviour
{
   void OnTriggerEnter2D(Collider2D collision)
   {
        BossStats boss = collision.GetComponent<BossStats>();

        if(boss != null)
        {
            boss.isInvulnerable = false;
        }
    }

    void AnimationEvent()
    {
        Destroy(gameObject);
    }
}
