/*
 * Checks the grapple gun through Play: highlighting a grapple point, the SpringJoint that appears
 * on the player while attached and is gone after release, the grapple point following a big drone,
 * the pull given to a small drone, and the log line when nothing is aimed at.
 */
using UnityEngine;
using Xunit;

public class GrappleTests
{
    /// <summary>
    /// A getter, so each use finds the gun of the latest Play.Run.
    /// </summary>
    private static GrappleGun Grapple => Play.Get<GrappleGun>("Grapple Gun");

    [Fact]
    public void HighlightsAttachesPullsReelsAndBoostsOnRelease()
    {
        Play.Run(1);
        Renderer target = Play.Get<Renderer>("Grapple Point");
        // Kept to check that attaching puts the original material back.
        Material original = target.materials[0];
        Play.Steps("");
        Assert.Same(Play.Get<rotateGun>("Grapple Gun").highlightMaterial, target.materials[0]);

        Assert.Contains("Grapple to highlighted object at: (0.00, 8.77, 29.00)", Play.Steps("Mouse1"));
        Assert.NotNull(Play.Get<SpringJoint>("Player"));
        Assert.Same(original, target.materials[0]);
        // The gun turns toward the grapple point.
        Play.Steps("Mouse1 0.5");
        Assert.True(Scenes.Objects["Grapple Gun"].transform.forward.y > 0.2f);
        Assert.True(Play.Position("Player").z > 0.2f, "pulled toward the point");

        Play.Steps("Mouse1 R 0.2", "Mouse1 0.3");
        Assert.True(Play.Position("Player").y > 1.5f, "reeled in off the ground");
        Vector3 last = Play.Get<Rigidbody>("Player").velocity;
        Play.Steps("");
        Assert.Null(Play.Get<SpringJoint>("Player"));
        // Precision 2 rounds both sides to two decimals: a last z velocity of 4 must become 7.00
        // after release.
        Assert.Equal(1.75f * last.z, Play.Get<Rigidbody>("Player").velocity.z, 2);

        // Aimed straight at it, it stays highlighted and is grappled as such.
        Play.Run(1, "", "look 0 22", "");
        target = Play.Get<Renderer>("Grapple Point");
        Assert.Same(Play.Get<rotateGun>("Grapple Gun").highlightMaterial, target.materials[0]);
        Assert.Contains("Grapple to highlighted object", Play.Steps("Mouse1"));
    }

    [Fact]
    public void BigEnemyRopeFollowsItAndSmallEnemyIsYankedWithoutOne()
    {
        Play.Run(1, "", "W 4", "look 92.5 0", "");
        Assert.Contains("BIG ENEMY HIT", Play.Steps("Mouse1"));
        Assert.True(Grapple.IsGrappling());
        Play.Steps("Mouse1 1");
        // Equal to the drone's present position yet not its start, so the grapple point moves with
        // the drone.
        Assert.Equal(Play.Position("Big Drone"), Grapple.GetGrapplePoint());
        Assert.NotEqual(new Vector3(80, 10, 75), Grapple.GetGrapplePoint());

        Play.Run(1, "", "S 2.6", "look 300 0", "");
        Assert.Contains("SMALL ENEMY HIT", Play.Steps("Mouse1"));
        Assert.False(Grapple.IsGrappling());
        Vector3 pull = Play.Get<Rigidbody>("Flying Drone").velocity;
        // Precision 0 rounds the speed to a whole number, so 49.6 passes and 49.4 fails; z > 49
        // keeps nearly all of it along +z.
        Assert.Equal(50, pull.magnitude, 0);
        Assert.True(pull.z > 49);
    }

    [Fact]
    public void NothingToGrappleIsLogged()
    {
        Play.Run(1, "", "look 0 -1000", "");
        Assert.Contains("No valid grapple target found", Play.Steps("Mouse1"));
        Assert.False(Grapple.IsGrappling());
    }
}
