/*
 * When the king boss dies in the scene with build index 8, the game manager records the statue as
 * destroyed before the normal boss death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KingBossStats : BossStats
{
    public override void Die()
    {
        if(SceneManager.GetActiveScene().buildIndex == 8)
        {
           GameManager.instance.destroyedStatue = true;
        }

        base.Die();
    }
}
