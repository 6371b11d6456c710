using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void OptionsToggleMusicAndSaveTheVolume()
    {
        using (Game g = new Game().Start("mainMenu"))
        {
            g.Run("frames 60", "axis Vertical -1", "frames 2", "axis Vertical 0", "press JoystickButton0", "frames 2", "press JoystickButton0", "frames 2");
            SpriteText text = GameObject.Find("musicOnOffText").GetComponent<SpriteText>();
            Assert.Equal("MUSIC OFF", text.Text);
            Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume", -1f));
            Assert.Equal(0f, GameObject.Find("music").audio.volume);
            g.Run("press JoystickButton0", "frames 2");
            Assert.Equal("MUSIC ON", text.Text);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume", -1f));
        }
    }
}
