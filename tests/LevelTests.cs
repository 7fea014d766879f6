/*
 * Holding W in scene 1 logs Win only between 7.9 and 8.1 s, then walking off loads scene 1, and
 * scene 2 follows 2 s later.
 */
using Xunit;

public class LevelTests
{
    [Fact]
    public void PassingWinPosLogsWinAndFallingOffLoadsTheDeathScreen()
    {
        Assert.DoesNotContain("Win", Play.Run(1, "", "W 7.9"));
        Assert.Contains("Win", Play.Steps("W 0.2"));
        string output = Play.Steps("W 3", "5");
        Assert.Contains("scene=1", output);
        Assert.Contains("scene=2", Play.Steps("2"));
    }
}
