/*
 * These tests play the menu (scene 0) and the end scenes (2 and 3), first locking the cursor as a
 * level would. They check that the cursor is freed and that clicking each button loads the
 * expected scene or quits.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void MainMenuHidesHelpFreesCursorPlaysAndQuits()
    {
        Play.Run(0);
        Locked();
        string output = Play.Steps("");
        Assert.False(Scenes.Objects["Help"].activeSelf);
        // The first frame, at t = 0.02, already reports the cursor as unlocked.
        Assert.Contains("scene=0 t=0.02 cursor=None", output);
        Assert.Contains("scene=1", Play.Steps("click PlayGame"));

        // A fresh run is needed because PlayGame left the menu.
        Play.Run(0, "");
        Assert.Equal("QUIT!", Play.Steps("click QuitGame").Trim());
        Assert.True(Engine.Quitting);
    }

    [Theory]
    [InlineData(2, "Retry", "QuitGame", "QUIT!")]
    [InlineData(3, "PlayAgain", "Quit", "Quit")]
    public void EndScreensFreeTheCursorReplayGoToMenuAndQuit(int scene, string replay, string quit, string log)
    {
        Play.Run(scene);
        Locked();
        Play.Steps("");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.Contains("scene=1", Play.Steps("click " + replay));
        // Each button is clicked after a fresh run, because the previous click loaded another
        // scene.
        Play.Run(scene);
        Assert.Contains("scene=0", Play.Steps("click Menu"));
        Play.Run(scene);
        Assert.Equal(log, Play.Steps("click " + quit).Trim());
        Assert.True(Engine.Quitting);
    }

    // The cursor as the level leaves it.
    private static void Locked()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
