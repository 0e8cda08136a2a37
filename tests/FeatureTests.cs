/*
 * Drives the fresh scene that SceneTest builds through text commands and checks one player feature
 * per test by the transform, collider, camera, printed sound lines and screen text. A command such
 * as "hold 60 w" gives a frame count and the keys held, and the speed checks treat 60 frames as
 * one second.
 */
using Xunit;

// One test for each feature of the player, the settings panel and the pause menu
public class FeatureTests : SceneTest
{
    [Fact]
    public void MouseTurnsPlayerAndTiltsCamera()
    {
        // At the default sensitivity of 0.1, moving the mouse 100 across turns the body 10
        // degrees, and moving it 50 up tilts only the camera, to 355, which is 5 degrees upward.
        Run("hold 1 look=100,50");
        Assert.Equal(10f, scene.player.eulerAngles.y, 2);
        Assert.Equal(355f, scene.camera.localRotation.eulerAngles.x, 2);
    }

    [Theory]
    [InlineData("w", 6.5f)]
    [InlineData("w leftShift", 9.5f)]
    [InlineData("w leftCtrl", 3.0f)]
    public void WalksAtItsSpeedAndStops(string keys, float speed)
    {
        // The first 120 frames let the speed settle, so the next 60 frames should cover the walk,
        // sprint or crouch speed in metres, within 0.2.
        Run($"hold 120 {keys}");
        float z = scene.player.position.z;
        Run($"hold 60 {keys}");
        Assert.InRange(scene.player.position.z - z, speed - 0.2f, speed + 0.2f);
        // After 120 frames with no keys, a move of at most 0.01 in the next second shows the
        // player has stopped rather than drifting.
        Run("hold 120");
        z = scene.player.position.z;
        Run("hold 60");
        Assert.InRange(scene.player.position.z - z, 0f, 0.01f);
    }

    [Fact]
    public void SpaceOrWheelJumpsAndLands()
    {
        // One frame of space gives one jump sound and a height of 1.2 to 1.5 fifteen frames later,
        // and the next 30 frames give one landing sound and y back at 0.
        Assert.Equal(1, Count(Run("hold 1 space", "hold 15"), "sound: jump"));
        Assert.InRange(scene.player.position.y, 1.2f, 1.5f);
        Assert.Equal(1, Count(Run("hold 30"), "sound: land"));
        Assert.Equal(0f, scene.player.position.y, 2);
        Assert.Equal(1, Count(Run("hold 1 scroll", "hold 15"), "sound: jump"));
        Assert.InRange(scene.player.position.y, 1.2f, 1.5f);

        // The velocity is zeroed three frames into a forward jump, so the next frames must not
        // restore the forward or upward speed.
        Run("hold 30", "hold 60 w", "hold 1 w space", "hold 3 w");
        scene.player.GetComponent<UnityEngine.Rigidbody>().linearVelocity = UnityEngine.Vector3.zero; // as a wall ahead and a ceiling above leave it
        float y = scene.player.position.y;
        Run("hold 3 w");
        Assert.True(Speed() <= 2f, "the wall's stop is kept");
        Assert.True(scene.player.position.y < y, "the ceiling's stop is kept");
    }

    [Fact]
    public void AirStrafeGainsSpeedThatABunnyhopKeeps()
    {
        // Sprint, jump, then hold d while turning 30 per frame, which must carry the speed past
        // 10, above the 9.5 sprint speed.
        Run("hold 60 w leftShift", "hold 1 w leftShift space", "hold 30 d look=30,0");
        float gained = Speed();
        Assert.True(gained > 10f, $"{gained}");
        Assert.Equal(1, Count(Run("hold 1 d space", "hold 5 d look=30,0"), "sound: jump"));
        Assert.True(Speed() >= gained, $"{Speed()} after a hop at {gained}");
    }

    [Fact]
    public void CtrlCrouchesAndReleaseStandsUp()
    {
        // Crouching sets the collider to 1.05 and lowers the camera from 1.6 to 0.8, and 30 frames
        // without ctrl restore both.
        Run("hold 20 leftCtrl");
        Assert.Equal(1.05f, scene.collider.height, 2);
        Assert.Equal(0.8f, scene.camera.localPosition.y, 2);
        Run("hold 30");
        Assert.Equal(2f, scene.collider.height, 2);
        Assert.Equal(1.6f, scene.camera.localPosition.y, 2);
    }

    [Fact]
    public void SprintAndCtrlSlideThenCrouchByTimer()
    {
        // Ctrl after a sprint shows [SLIDE], plays one slide sound, keeps the speed above sprint
        // and rolls the camera 2.5 to 5 degrees. Fifty frames later the slide has ended with ctrl
        // still held, leaving the crouch speed of 3 and the crouched collider.
        string slide = Run("hold 30 w leftShift", "hold 10 w leftShift leftCtrl", "screen");
        Assert.Contains("[SLIDE]", slide);
        Assert.Contains("sound: slide", slide);
        Assert.True(Speed() > 9.5f);
        Assert.InRange(scene.camera.localRotation.eulerAngles.z, 355f, 357.5f);
        Assert.DoesNotContain("[SLIDE]", Run("hold 50 w leftShift leftCtrl", "screen"));
        Run("hold 60 w leftShift leftCtrl");
        Assert.Equal(3.0f, Speed(), 1);
        Assert.Equal(1.05f, scene.collider.height, 2);
    }

    [Fact]
    public void WalkingBobsTheCameraWithAFootstepEachBob()
    {
        string walk = Run("hold 60 w leftShift");
        Assert.InRange(Count(walk, "sound: footstep"), 2, 3);
        Assert.NotEqual(1.6f, scene.camera.localPosition.y, 2);
    }

    [Fact]
    public void SpeedometerShowsMetresUnitsAndState()
    {
        Run("hold 120 w leftShift");
        // Carriage returns are stripped so the line end matches, and the second check expects the
        // same speed tagged [AIR] five frames after a jump.
        Assert.Contains("Speed: 9.5 m/s (366 u/s)\n", Run("screen").Replace("\r", ""));
        Assert.Contains("Speed: 9.5 m/s (366 u/s) [AIR]", Run("hold 1 w leftShift space", "hold 5 w leftShift", "screen"));
    }

    [Fact]
    public void SensitivityTypedGoesToPlayerAndIsReadAtNextStart()
    {
        // The comma is read as a decimal point, and 0.25 then turns 100 units of mouse into 25
        // degrees.
        Run("type 0,25");
        Assert.Equal(0.25f, scene.slider.value, 3);
        Assert.Equal("0.250", scene.field.text);
        Run("hold 1 look=100,0");
        Assert.Equal(25f, scene.player.eulerAngles.y, 2);
        Run("slider 0.5");
        Assert.Equal("0.500", scene.field.text);

        // The prefs file is kept here, so the new scene starts with the 0.5 set through the
        // slider.
        scene = new Scene();
        Assert.Equal("0.500", scene.field.text);
        Run("hold 1 look=100,0");
        Assert.Equal(50f, scene.player.eulerAngles.y, 2);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        // Escape stops time and frees the cursor, so 30 frames of w leave z at 0, and a second
        // escape undoes it all.
        Run("hold 1 escape");
        Assert.True(scene.panel.activeSelf);
        Assert.Equal(0f, UnityEngine.Time.timeScale);
        Assert.Equal(UnityEngine.CursorLockMode.None, UnityEngine.Cursor.lockState);
        Assert.True(UnityEngine.Cursor.visible);
        Run("hold 30 w");
        Assert.Equal(0f, scene.player.position.z);

        Run("hold 1 escape");
        Assert.False(scene.panel.activeSelf);
        Assert.Equal(1f, UnityEngine.Time.timeScale);
        Assert.Equal(UnityEngine.CursorLockMode.Locked, UnityEngine.Cursor.lockState);
        Assert.False(UnityEngine.Cursor.visible);
        Run("hold 30 w");
        Assert.True(scene.player.position.z > 1f);
    }
}
