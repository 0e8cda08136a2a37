/*
 * Checks the edge cases behind the features: when ctrl crouches instead of sliding, how a slide
 * ends, the jump buffer window, the pitch limit, sensitivity parsing, and keys pressed while
 * paused.
 */
using Xunit;

// The rules and branches that the features rest on
public class RuleTests : SceneTest
{
    [Theory]
    [InlineData("hold 30 w", "hold 5 w leftCtrl")] // not sprinting
    [InlineData("hold 30 s leftShift", "hold 5 s leftShift leftCtrl")] // not forward
    [InlineData("hold 30 w leftShift", "hold 3 w leftShift space", "hold 5 w leftShift leftCtrl")] // in the air
    [InlineData("hold 30 w leftShift", "hold 5 w leftShift leftCtrl", "hold 5 w leftShift", "hold 5 w leftShift leftCtrl")] // cooldown
    public void CtrlCrouchesInsteadOfSliding(params string[] commands)
    {
        // Run clears its output on each call, so the commands' output is joined with a fresh
        // screen; a collider under 1.5 means a crouch.
        Assert.DoesNotContain("[SLIDE]", Run(commands) + Run("screen"));
        Assert.True(scene.collider.height < 1.5f);
    }

    [Fact]
    public void ReleasingCtrlEndsTheSlide()
    {
        Run("hold 30 w leftShift", "hold 5 w leftShift leftCtrl");
        // One frame without ctrl already ends the slide.
        Assert.DoesNotContain("[SLIDE]", Run("hold 1 w leftShift", "screen"));
        Run("hold 20 w leftShift");
        Assert.Equal(2f, scene.collider.height, 1);
    }

    [Fact]
    public void AJumpOutOfASlideKeepsItsSpeed()
    {
        Run("hold 30 w leftShift", "hold 5 w leftShift leftCtrl");
        float slide = Speed();
        string jump = Run("hold 1 w leftShift leftCtrl space", "hold 3 w leftShift leftCtrl", "screen");
        Assert.Contains("[AIR]", jump);
        Assert.InRange(Speed(), slide - 0.6f, slide); // one step of the slide's own decay
    }

    [Theory]
    [InlineData(30, 2)] // pressed 0.08 s before touchdown: jumps on landing
    [InlineData(23, 1)] // pressed 0.2 s before: forgotten
    public void AJumpPressedBeforeTouchdownIsKeptForJumpBufferTime(int framesInAir, int jumps)
    {
        string output = Run("hold 1 space", $"hold {framesInAir}", "hold 1 space", "hold 20");
        Assert.Equal(jumps, Count(output, "sound: jump"));
    }

    [Theory]
    [InlineData(-2000f, 80f)]
    [InlineData(2000f, 280f)]
    public void PitchStaysWithinMaxLookAngle(float mouseY, float pitch)
    {
        // A huge vertical move pins the pitch at 80 downward or 280, that is -80, upward.
        Run($"hold 10 look=0,{mouseY}");
        Assert.Equal(pitch, scene.camera.localRotation.eulerAngles.x, 1);
    }

    [Theory]
    [InlineData("7", "1.000")]
    [InlineData("0", "0.010")]
    [InlineData("abc", "0.100")] // no number: the slider's value back
    public void TypedSensitivityIsParsedAndClamped(string typed, string shown)
    {
        // Typed values clamp to the range 0.01 to 1, and the field matches the slider.
        Run($"type {typed}");
        Assert.Equal(shown, scene.field.text);
        Assert.Equal(shown, scene.slider.value.ToString("F3"));
    }

    [Fact]
    public void APausedGameIgnoresThePlayersKeys()
    {
        // Keys and mouse used while paused leave no jump, crouch or turn.
        Run("hold 1 escape", "hold 1 space leftCtrl look=100,100", "hold 1 escape", "hold 30");
        Assert.Equal(0f, scene.player.position.y, 2);
        Assert.Equal(2f, scene.collider.height, 2);
        Assert.Equal(0f, scene.player.eulerAngles.y, 2);
    }
}
