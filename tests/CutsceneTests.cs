using UnityEngine;
using Xunit;

public class CutsceneTests
{
    [Fact]
    public void IntroStepsThroughPanelsAndCaptionsToTheLoader()
    {
        using (Game g = new Game().Start("intro"))
        {
            g.Run("press JoystickButton0", "frames 60");
            Assert.NotNull(Game.Find("scene01"));
            g.Run("press JoystickButton0", "frames 30", "press JoystickButton0", "frames 30");
            Assert.Null(Game.Find("scene02"));
            SpriteText caption = Game.Find("caption").GetComponent<SpriteText>();
            Assert.StartsWith("On the mothership", caption.Text);
            g.Run("press JoystickButton0", "frames 2");
            Assert.StartsWith("Our Hero, having watched", caption.Text);
            g.Run("press JoystickButton0", "frames 2");
            Assert.StartsWith("By hacking the computers", caption.Text);
            g.Run("press JoystickButton0", "frames 2");
            Assert.StartsWith("By hacking the computers", caption.Text);
            g.Run("frames 200", "press JoystickButton0", "frames 2");
            Assert.StartsWith("Now, plug in all of the power pods", caption.Text);
            SpriteText percent = Game.Find("introInput").GetComponent<introInput>().loadingPercentText;
            g.Run("press JoystickButton0", "frames 1");
            Assert.Equal("0%", percent.Text);
            Assert.Contains("scene loaded: loader", g.Printed);
            Assert.Equal("loader", Application.loadedLevelName);
        }
    }

    [Theory]
    [InlineData("intro", 0)]
    [InlineData("outro", 1)]
    public void Button11SkipsToTheLoader(string scene, int outroPlayed)
    {
        using (Game g = new Game().Start(scene))
        {
            g.Run("frames 2", "press JoystickButton11", "frames 1");
            Assert.Equal("loader", Application.loadedLevelName);
            Assert.Equal(outroPlayed, PlayerPrefs.GetInt("outroPlayed", 0));
        }
    }

    [Fact]
    public void OutroAdvancesOnceEachMenuIsInThenLoadsTheLoader()
    {
        using (Game g = new Game().Start("outro"))
        {
            g.Run("frames 120", "press JoystickButton0", "frames 20");
            Assert.DoesNotContain("Next Scene", g.Printed);
            g.Run("press JoystickButton0", "frames 30", "press JoystickButton0", "frames 5", "press JoystickButton0", "frames 30");
            Assert.Contains("Next Scene:3", g.Printed);
            Assert.DoesNotContain("Next Scene:4", g.Printed);
            g.Run("press JoystickButton0", "frames 110", "press JoystickButton0", "frames 150");
            Assert.Contains("Next Scene:7", g.Printed);
            Assert.Equal(0, PlayerPrefs.GetInt("outroPlayed", 0));
            g.Run("frames 350");
            Assert.Equal("loader", Application.loadedLevelName);
            Assert.Equal(1, PlayerPrefs.GetInt("outroPlayed", 0));
        }
    }
}
