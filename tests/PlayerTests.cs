/*
 * These tests drive the player in scene 1 with input steps and then check the rigidbody, position,
 * capsule and camera. They cover walking, looking, the tilt limit, jumping, crouching, dashing,
 * slamming and the interact prompt. Some steps move the player's transform directly to test
 * mid-air behaviour.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    private static Rigidbody Body => Play.Get<Rigidbody>("Player");
    private static Transform Camera => Scenes.Objects["Main Camera"].transform;

    [Fact]
    public void WalksRelativeToFacingOnTheGroundAndLooks()
    {
        string output = Play.Run(1, "", "W 1");
        Assert.Contains("cursor=Locked", output);
        // Walking speed is 5 per second, so 1 s of W reaches z = 5 on the ground.
        Assert.Equal(5, Play.Position("Player").z, 1);
        Assert.Equal(0, Play.Position("Player").y, 1);

        // 150 a frame at sensitivity 30 turns the body 90° right; W then walks along +x.
        Play.Steps("look 150 0", "W 1");
        Assert.Equal(5, Play.Position("Player").x, 1);
        Assert.Equal(1, Camera.forward.x, 3);

        Play.Steps("look 0 -10");
        // At sensitivity 30, 150 turns 90°, so 10 tilts the camera down by 6°, giving forward.y =
        // −sin 6°.
        Assert.Equal(-(float)System.Math.Sin(6 * System.Math.PI / 180), Camera.forward.y, 3);
    }

    [Fact]
    public void TiltIsHeldWithinEightyDegrees()
    {
        Play.Run(1, "", "look 0 -1000");
        // Moving by 1000 would tilt 600°, but the tilt stops at 80° down; moving 2000 the other
        // way stops at 80° up.
        Assert.Equal(-(float)System.Math.Sin(80 * System.Math.PI / 180), Camera.forward.y, 3);
        Play.Steps("look 0 2000");
        Assert.Equal((float)System.Math.Sin(80 * System.Math.PI / 180), Camera.forward.y, 3);
    }

    [Fact]
    public void JumpsLandsWaitsAndCrouches()
    {
        Assert.Contains("Jumped", Play.Run(1, "", "Space"));
        // A second press within 0.3 s does nothing.
        Assert.DoesNotContain("Jumped", Play.Steps("", "Space"));
        // 0.3 s after the jump the player is above 0.8, and 1.5 s later is back at 0, where a new
        // jump works.
        Play.Steps("0.3");
        Assert.True(Play.Position("Player").y > 0.8f);
        Play.Steps("1.5");
        Assert.Equal(0, Play.Position("Player").y, 2);
        Assert.Contains("Jumped", Play.Steps("Space"));
        Play.Steps("1.5");

        CapsuleCollider capsule = Play.Get<CapsuleCollider>("Player");
        Play.Steps("C", "1");
        // Crouching halves the capsule to height 1 with its centre at 0.5 and lowers the camera to
        // 1. The crouch walk then covers 3 per second instead of 5.
        Assert.Equal(1, capsule.height, 1);
        Assert.Equal(0.5f, capsule.center.y, 1);
        Assert.Equal(1, Camera.localPosition.y, 1);
        float z = Play.Position("Player").z;
        Play.Steps("W 1");
        Assert.Equal(z + 3, Play.Position("Player").z, 1);

        // A second C restores height 2 and the camera height.
        Play.Steps("C", "1");
        Assert.Equal(2, capsule.height, 1);
        Assert.Equal(2, Camera.localPosition.y, 1);

        // A jump from a crouch stands up.
        Play.Steps("C", "1", "Space", "1");
        Assert.False(Play.Get<PlayerMotor>("Player").isCrouching);
        Assert.Equal(2, capsule.height, 1);
    }

    [Fact]
    public void DashesDropsTheGrappleSlamsAndCapsSpeed()
    {
        Play.Run(1, "", "Mouse1");
        GrappleGun grapple = Play.Get<GrappleGun>("Grapple Gun");
        Assert.True(grapple.IsGrappling());
        // Along the camera's forward, at 40, and the rope is dropped.
        Play.Steps("Mouse1 LeftShift");
        Assert.False(grapple.IsGrappling());
        // With no look applied, the camera's forward is +z, so the dash speed of 40 appears on z.
        Assert.Equal(40, Body.velocity.z, 2);
        Play.Steps("0.4");

        // Teleporting 40 up puts the player in the air, and the slam sets the vertical speed to
        // −50.
        Scenes.Objects["Player"].transform.position = new Vector3(0, 40, 0);
        Play.Steps("", "LeftControl");
        Assert.Equal(-50, Body.velocity.y, 2);
        Play.Steps("1.1");
        // After 1.1 s the speed is held at 25, to whole units.
        Assert.Equal(25, Body.velocity.magnitude, 0);
        Play.Steps("0.5");
        Assert.True(Body.velocity.y > 0, "bounces off the ground");
    }

    [Fact]
    public void SlamBouncesOnlyOnGround()
    {
        Play.Run(1, "");
        // Here the slam lands at height 20 and does not bounce.
        Scenes.Objects["Player"].transform.position = new Vector3(-20, 40, 20);
        Play.Steps("", "LeftControl", "2");
        Assert.Equal(20, Play.Position("Player").y, 1);
        Assert.True(Body.velocity.y <= 0);

        // Landing there ends the slam, so the next one starts.
        Scenes.Objects["Player"].transform.position = new Vector3(0, 40, 0);
        Play.Steps("", "LeftControl");
        Assert.Equal(-50, Body.velocity.y, 2);
    }

    [Fact]
    public void DashInTheAirCarriesAndKeepsAFifthAtTheEnd()
    {
        Play.Run(1, "");
        Scenes.Objects["Player"].transform.position = new Vector3(0, 60, 0);
        Play.Steps("", "D LeftShift");
        float before = 0, after = 0;
        // This searches up to 20 frames for the first one where x speed falls below a quarter of
        // the previous frame's, taking that as the dash's end.
        for (int frame = 0; frame < 20 && after == 0; frame++)
        {
            float speed = Body.velocity.x;
            Play.Steps("D");
            if (Body.velocity.x < 0.25f * speed)
            {
                before = speed;
                after = Body.velocity.x;
            }
        }
        Assert.True(before > 10, "the dash carries in the air");
        // At the end, between a tenth and a fifth of the speed is kept.
        Assert.InRange(after, 0.1f * before, 0.2f * before);

        // Looking down, a dash along the input is still at 40 across the ground.
        Play.Steps("look 0 -1000", "W LeftShift");
        // Even when looking straight down, the dash's horizontal speed is 40.
        Assert.Equal(40, new Vector3(Body.velocity.x, 0, Body.velocity.z).magnitude, 2);
    }

    [Fact]
    public void InteractPromptWhileLookingAtTheThingWithinReach()
    {
        Play.Run(1, "", "look -150 0");
        // 0.1 s is 5 frames of 0.02 s, and the prompt prints once a frame.
        Assert.Equal(5, Play.Lines(Play.Steps("0.1"), "Inspect the thing"));
        Play.Steps("look 150 0");
        Assert.Equal(0, Play.Lines(Play.Steps("0.1"), "Inspect the thing"));
        // Farther than 3 m, looking at it again: nothing.
        Play.Steps("D 0.4", "look -150 0");
        Assert.Equal(0, Play.Lines(Play.Steps("0.1"), "Inspect the thing"));

        // Calling BaseInteract directly prints the thing's message.
        Assert.Equal("Interacted WithThing", Play.Output(() => Play.Get<thing>("Thing").BaseInteract()).Trim());
    }
}
