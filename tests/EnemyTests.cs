/*
 * Checks the two drone enemies by driving the game through Play: where each starts, how it moves
 * relative to the player, the shot lines it prints, what its bullets and projectiles leave behind,
 * and its removal after OnDeath. Each test first calls Play.Run, then advances with Play.Steps and
 * reads positions, component fields and the printed output.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void FlyingDroneWakesClosesInAndItsBurstEndsInTheDeathScreen()
    {
        Play.Run(1, "", "1");
        // The start position is checked before any step, so the later z > -79 shows a move of over
        // a metre along +z.
        Assert.Equal(new Vector3(0, 4, -80), Play.Position("Flying Drone"));
        Play.Steps("S 2.2", "0.6");
        Assert.True(Play.Position("Flying Drone").z > -79, "it closes in");
        string output = Play.Steps("2.5").Replace("\r", "");
        // Stripping "\r" lets the expected lines match on either line ending; the first two shots
        // must each be followed by the health line.
        Assert.Contains("Fired\nPlayer health component found.\nFired2\nPlayer health component found.\nFired3", output);
        Assert.Contains("scene=2", output);

        // Woken long after the start, it fires one shot, not every overdue one.
        Assert.Equal(1, Play.Lines(Play.Run(1, "", "30", "S 2.2", "0.3"), "Fired"));
    }

    [Fact]
    public void FlyingDroneBacksOffInsideFortyMetres()
    {
        Play.Run(1, "");
        // The drone is placed at z = -20 directly, so a z below -20 after 0.1 shows it moved back
        // along -z.
        Scenes.Objects["Flying Drone"].transform.position = new Vector3(0, 4, -20);
        Play.Steps("0.1");
        Assert.True(Play.Position("Flying Drone").z < -20);
    }

    [Fact]
    public void EnemyBulletHittingAnythingButThePlayerTakesNoHealth()
    {
        Play.Run(1, "");
        GameObject bullet = Object.Instantiate(Scenes.Objects["Enemy Bullet"], new Vector3(5, 5, 5), Quaternion.identity);
        bullet.GetComponent<Bullet1>().SetDirection(Vector3.up * -1, 40, 10);
        Play.Steps("0.2");
        // A count of 0 means the bullet was removed after going down, while the player's health is
        // still 1.
        Assert.Equal(0, Play.Count("Enemy Bullet"));
        Assert.Equal(1, Play.Get<Health>("Player").health);
    }

    [Fact]
    public void BigDroneWakesWithinAHundredFiresSixAndItsProjectilesAreCleanedUp()
    {
        string output = Play.Run(1, "", "W 3");
        Assert.DoesNotContain("Fired", output);
        Assert.Equal(new Vector3(80, 10, 75), Play.Position("Big Drone"));

        output = Play.Steps("W 1", "1.6");
        // Checking Fired2 to Fired6 also proves the first shot, since "Fired" is part of "Fired2".
        for (int shot = 2; shot <= 6; shot++)
        {
            Assert.Contains("Fired" + shot, output);
        }
        Assert.True(Play.Position("Big Drone").x < 80, "it closes in");
        Assert.True(Play.Count("Drone Projectile") > 0);
        // Past endPoint, 40 m from where each started.
        Play.Steps("0.5");
        Assert.Equal(0, Play.Count("Drone Projectile"));

        Assert.Equal(1, Play.Lines(Play.Run(1, "", "30", "W 4", "0.3"), "Fired"));
    }

    [Fact]
    public void EitherDroneDiesOnDeath()
    {
        Play.Run(1, "");
        string output = Play.Output(() =>
        {
            Play.Get<BigDroneBehaviour>("Big Drone").OnDeath();
            Play.Get<FlyingEnemyAI>("Flying Drone").OnDeath();
        });
        Assert.Equal(2, Play.Lines(output, "ded"));
        // Object.Destroy only queues, so these checks follow a further step and use the stub's ==,
        // under which a destroyed object equals null.
        Play.Steps("");
        Assert.True(Scenes.Objects["Big Drone"] == null);
        Assert.True(Scenes.Objects["Flying Drone"] == null);
    }
}
