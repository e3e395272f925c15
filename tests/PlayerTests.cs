using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WalkingMovesTheBodyAtTwoThirdsSpeedWithoutTorch()
    {
        World.New();
        GameObject body = World.Level();
        Input.Hold(KeyCode.D);
        World.Seconds(1);
        Assert.Equal(4f / 1.5f, PlayerMovement.instance.moveSpeedPlaceHolder, 3);
        Assert.InRange(body.transform.position.x, 2.4f, 2.8f);
        Assert.Equal(1f, PlayerMovement.instance.animator.GetFloat("Horizontal"));
        Assert.Equal(1f, PlayerMovement.instance.animator.GetFloat("Speed"));
    }

    [Fact]
    public void MeleeKillsAnEnemyInRangeAndScores()
    {
        World.New();
        World.Level();
        GameObject enemy = World.Enemy<EnemyAI, EnemyStats>(new Vector3(1, 0), stats: s => s.maxHealth = 20);
        Engine.Step();
        World.Tap(KeyCode.J);
        Assert.Equal(PlayerCombat.instance.startTime, PlayerCombat.instance.nextAtkTime);
        Assert.Equal(1, GameManager.instance.scoreCount);
        Assert.True(enemy.GetComponentInChildren<Animator>().GetBool("isDead"));
        World.Seconds(5.1f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemyHitLowersHealthAndHurtFreezesThePlayer()
    {
        World.New();
        World.Level();
        World.Enemy<EnemyAI, EnemyStats>(new Vector3(1, 0), ai: e => e.attackDamage = 30);
        for (int i = 0; i < 200 && PlayerStats.instance.currentHealth == 100; i++) Engine.Step();
        Engine.Step(2);
        Assert.Equal(70, PlayerStats.instance.currentHealth);
        Assert.Equal(70, HealthBar.instance.slider.value);
        Assert.Equal(0, PlayerMovement.instance.moveSpeedPlaceHolder);
    }
}
