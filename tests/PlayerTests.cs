/*
 * Checks plain walking: one second holding D without a torch moves the body about 2.67 units right
 * at 4 / 1.5 speed, with the animator's Horizontal and Speed parameters at 1.
 */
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
}
