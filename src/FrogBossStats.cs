/*
 * When the frog boss dies in the scene with build index 10, the game manager records frog legs
 * before the normal boss death runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrogBossStats : BossStats
{
    public override void Die()
    {
        if(SceneManager.GetActiveScene().buildIndex == 10)
        {
            GameManager.instance.hasFrogLegs = true;
        }

        base.Die();
    }
}
