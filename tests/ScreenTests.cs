using Xunit;

public class ScreenTests
{
    [Fact]
    public void MainMenuHidesHelpFreesCursorAndPlays()
    {
        string output = Play.Run(0, "");
        Assert.False(Scenes.Objects["Help"].activeSelf);
        Assert.Contains("scene=0 t=0.02 cursor=None", output);
        Assert.Contains("scene=1", Play.Steps("click PlayGame"));
    }
}
