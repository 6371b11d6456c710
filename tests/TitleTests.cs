/*
 * Each test starts the mainMenu scene and drives it with axis and button commands. It checks the
 * mainMenu component's fields, SpriteText texts, the music source's volume and PlayerPrefs. Each
 * test but the one about early input first waits 60 frames, because input at the start is ignored.
 * Menu moves take an axis set to -1, two frames, and the axis reset to 0.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void OptionsToggleMusicAndSaveTheVolume()
    {
        using (Game g = new Game().Start("mainMenu"))
        {
            // One down move selects options, the first button 0 opens them and the second turns
            // music off.
            g.Run("frames 60", "axis Vertical -1", "frames 2", "axis Vertical 0", "press JoystickButton0", "frames 2", "press JoystickButton0", "frames 2");
            SpriteText text = GameObject.Find("musicOnOffText").GetComponent<SpriteText>();
            Assert.Equal("MUSIC OFF", text.Text);
            // The default of -1 makes the assert tell a saved 0 apart from a missing key.
            Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume", -1f));
            Assert.Equal(0f, GameObject.Find("music").audio.volume);
            g.Run("press JoystickButton0", "frames 2");
            Assert.Equal("MUSIC ON", text.Text);
            // Turning music on again saves 0.5, the value PauseTests expects the music to play at.
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume", -1f));
        }
    }

    [Fact]
    public void OptionsGoBackOnButton1AndOpenTheCreditsWhichGoBackToTheOptions()
    {
        using (Game g = new Game().Start("mainMenu"))
        {
            mainMenu menu = GameObject.Find("mainMenu").GetComponent<mainMenu>();
            string[] down = { "axis Vertical -1", "frames 2", "axis Vertical 0", "frames 1" };
            // Button 1 leaves the options. After that, one more down move ends on play.
            g.Run("frames 60").Run(down).Run("press JoystickButton0", "frames 2", "press JoystickButton1", "frames 1");
            Assert.False(menu.optionsMenu.active);
            g.Run(down);
            Assert.Equal("play", menu.selection);
            // Two more down moves and button 0 presses open the options and then the credits,
            // which hide the options.
            g.Run(down).Run("press JoystickButton0", "frames 2").Run(down).Run("press JoystickButton0", "frames 1");
            GameObject credits = GameObject.Find("creditsMenu");
            Assert.True(credits.active);
            Assert.False(menu.optionsMenu.active);
            // Button 1 in the credits brings back the options menu, whose first item is still the
            // music toggle, so the next button 0 turns music off.
            g.Run("press JoystickButton1", "frames 1");
            Assert.False(credits.active);
            Assert.True(menu.optionsMenu.active);
            g.Run("press JoystickButton0", "frames 1");
            Assert.Equal("MUSIC OFF", GameObject.Find("musicOnOffText").GetComponent<SpriteText>().Text);
        }
    }

    [Fact]
    public void InputIsIgnoredForTheFirstThreeQuarterSeconds()
    {
        using (Game g = new Game().Start("mainMenu"))
        {
            mainMenu menu = GameObject.Find("mainMenu").GetComponent<mainMenu>();
            // At 30 frames the down move and Escape are both ignored: the selection stays on play
            // and no quit prompt opens.
            g.Run("frames 30", "axis Vertical -1", "frames 2", "axis Vertical 0", "press Escape");
            Assert.Equal("play", menu.selection);
            Assert.False(menu.quitMenu.active);
            // Ten frames later the same down move is taken.
            g.Run("frames 10", "axis Vertical -1", "frames 2", "axis Vertical 0", "frames 1");
            Assert.Equal("options", menu.selection);
        }
    }

    [Fact]
    public void QuitPromptGoesBackToTheMenuOrQuits()
    {
        using (Game g = new Game().Start("mainMenu"))
        {
            mainMenu menu = GameObject.Find("mainMenu").GetComponent<mainMenu>();
            // Escape opens the quit prompt and turns menuActive off, so menu moves are not taken
            // until button 1 closes it.
            g.Run("frames 60", "press Escape");
            Assert.True(menu.quitMenu.active);
            Assert.False(menu.menuActive);
            g.Run("press JoystickButton1", "frames 1");
            Assert.False(menu.quitMenu.active);
            g.Run("axis Vertical -1", "frames 2", "axis Vertical 0");
            Assert.Equal("options", menu.selection);
            Assert.False(g.host.Ended);
            // Escape, then button 0 in the prompt, ends the host.
            g.Run("press Escape", "press JoystickButton0");
            Assert.True(g.host.Ended);
        }
    }

    [Fact]
    public void PlayClimbsThenLoadsTheLevelSelect()
    {
        using (Game g = new Game().Start("mainMenu"))
        {
            // One second after play the loader has not loaded; two more seconds and it has.
            g.Run("frames 60", "press JoystickButton0", "wait 1");
            Assert.DoesNotContain("scene loaded: loader", g.Printed);
            g.Run("wait 2");
            Assert.Contains("scene loaded: loader", g.Printed);
        }
    }
}
