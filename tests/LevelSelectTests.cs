/*
 * Drives the level selection scene from prefs that are set before Start("loader"). Per-level star
 * keys such as b01l09stars, together with highestLevel and currentLevelPage, decide the texts, the
 * lit stars, the unlock gate and which tiles play. A move sets an axis, runs a frame and sets the
 * axis back to 0, and a choice is a JoystickButton0 press. Results are read from the named
 * objects' SpriteText and levelSelectionTile components, from the prefs and from the printed scene
 * log.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
    /// <summary>
    /// Both helpers look the object up by name and throw if it is absent, so checks for missing
    /// objects call Game.Find directly.
    /// </summary>
    static string Text(string name) { return Game.Find(name).GetComponent<SpriteText>().Text; }
    static levelSelectionTile Tile(string name) { return Game.Find(name).GetComponent<levelSelectionTile>(); }

    [Fact]
    public void ProgressShowsEachLevelsStarsTheSectionTotalsAndTheRank()
    {
        using (Game g = new Game())
        {
            // Stars of 3, 2 and 1 add up to a total of 6. Levels 1 and 9 count toward section one
            // (3+2 = 5 of 60) and level 25 toward section two (1 of 60), while section five offers
            // only 30.
            PlayerPrefs.SetInt("b01l01stars", 3);
            PlayerPrefs.SetInt("b01l09stars", 2);
            PlayerPrefs.SetInt("b01l25stars", 1);
            g.Start("loader").Run("frames 1");
            Assert.Equal("6", Text("starsTotalCollectedText"));
            Assert.Equal(6, PlayerPrefs.GetInt("totalStars"));
            Assert.Equal("SECTION\nONE\n5/60", Text("section1StarsText"));
            Assert.Equal("SECTION\nTWO\n1/60", Text("section2StarsText"));
            Assert.Equal("SECTION\nFIVE\n0/30", Text("section5StarsText"));
            Assert.Equal("RED SHIRT", Text("playerRankText"));
            Assert.True(Tile("level01").star3.active);
            Assert.True(Tile("level09").star2.active);
            Assert.False(Tile("level09").star3.active);
            Assert.Equal("9", Tile("level09").numberText.Text);
            // With no highestLevel set, the first tile flashes and only section one's pointer
            // exists.
            Assert.True(Tile("level01").flashing);
            Assert.True(Game.Find("section1Pointer").active);
            Assert.Null(Game.Find("section2Pointer"));
        }
    }

    [Fact]
    public void ThirtyStarsOpenTheGateAfterLevel20()
    {
        using (Game g = new Game())
        {
            // Ten levels at 3 stars make 30, which on load raises highestLevel from 20 to 21 and
            // removes the stars-needed notice. On page 2 the tile named level01 is numbered 21.
            PlayerPrefs.SetInt("highestLevel", 20);
            PlayerPrefs.SetInt("currentLevelPage", 2);
            for (int i = 1; i <= 10; i++) PlayerPrefs.SetInt("b01l" + i.ToString("00") + "stars", 3);
            g.Start("loader").Run("frames 1");
            Assert.Equal(21, PlayerPrefs.GetInt("highestLevel"));
            Assert.Null(Game.Find("starsNeededObject"));
            Assert.Equal("21", Tile("level01").numberText.Text);
        }
    }

    [Fact]
    public void PlayingAnUnlockedLevelParsesItAndLoadsTheLevel()
    {
        using (Game g = new Game())
        {
            PlayerPrefs.SetString("b01l01", Levels.Small);
            PlayerPrefs.SetString("s_b01l01", "r,");
            // After ten frames one press plays level 1. Its saved string is parsed into
            // levelData.tileData, and its id and its s_ solution go to the currentLevel and
            // solution prefs. editorInUse becomes false, and the levelData object outlives the
            // scene change.
            g.Start("loader").Run("frames 10", "press JoystickButton0", "frames 2");
            Assert.Contains("scene loaded: testLevel", g.Printed);
            Assert.Equal(501, levelData.tileData[1, 1, 0]);
            Assert.Equal(-601, levelData.tileData[7, 2, 0]);
            Assert.Equal(10, levelData.tileData[3, 1, 4]);
            Assert.Equal("b01l01", levelData.currentLevel);
            Assert.Equal("b01l01", PlayerPrefs.GetString("currentLevel"));
            Assert.Equal("r,", PlayerPrefs.GetString("solution"));
            Assert.Equal("false", PlayerPrefs.GetString("editorInUse"));
            Assert.NotNull(Game.Find("levelData"));
        }
    }

    [Fact]
    public void ALockedTileIsRefusedAndALevelNeverSavedFailsToLoadThenAnotherPlays()
    {
        using (Game g = new Game())
        {
            PlayerPrefs.SetInt("highestLevel", 20);
            PlayerPrefs.SetInt("currentLevelPage", 2);
            // Nine levels at 3 stars give 27, short of the 30 the notice asks for, so a press on
            // the gated tile prints no level choice.
            for (int i = 1; i <= 9; i++) PlayerPrefs.SetInt("b01l0" + i + "stars", 3);
            g.Start("loader").Run("frames 10");
            Assert.Equal("NEED 30\nSTARS TO\nUNLOCK!", Text("starsNeededText"));
            g.Run("press JoystickButton0", "frames 2");
            Assert.DoesNotContain("curr level", g.Printed);
            // Left and a press go back to page one, where the first tile reads 1. Right and a
            // press then choose level 1, whose string was never saved, so the load fails and no
            // scene changes.
            g.Run("axis Horizontal -1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 1");
            Assert.Equal("1", Tile("level01").numberText.Text);
            g.Run("axis Horizontal 1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 2");
            Assert.Contains("curr level:b01l01", g.Printed);
            Assert.Contains("LOAD FAILED!", g.Printed);
            Assert.DoesNotContain("scene loaded: testLevel", g.Printed);
            // The menu takes input again: a saved level plays.
            PlayerPrefs.SetString("b01l02", Levels.Small);
            g.Run("axis Horizontal 1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 2");
            Assert.Contains("scene loaded: testLevel", g.Printed);
        }
    }

    [Fact]
    public void TheIntroTilePlaysAndTheOutroTileOnlyOnceLevel90IsPassed()
    {
        // The path goes left from the first tile and presses, then moves right twice, ending on
        // the cutscene tile.
        string[] toOutro = { "frames 10", "axis Horizontal -1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 1",
            "axis Horizontal 1", "frames 1", "axis Horizontal 0", "frames 1", "axis Horizontal 1", "frames 1", "axis Horizontal 0" };
        using (Game g = new Game())
        {
            // At highestLevel 90 the outro stays locked: the lock shows, the level group is gone
            // and a press loads nothing. One move left reaches the intro tile, which plays.
            PlayerPrefs.SetInt("highestLevel", 90);
            g.Start("loader").Run(toOutro);
            Assert.Null(Game.Find("levelGroup"));
            Assert.True(Game.Find("winningVidLock").active);
            Assert.True(Tile("winningCutsceneTile").flashing);
            g.Run("press JoystickButton0", "frames 2");
            Assert.DoesNotContain("scene loaded: outro", g.Printed);
            g.Run("axis Horizontal -1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 2");
            Assert.Contains("scene loaded: intro", g.Printed);
            // Raising highestLevel to 91 and reloading the loader lets the same path and press
            // load the outro.
            PlayerPrefs.SetInt("highestLevel", 91);
            g.Run("scene loader").Run(toOutro).Run("press JoystickButton0", "frames 2");
            Assert.Contains("scene loaded: outro", g.Printed);
        }
    }

    [Fact]
    public void MovesOnTheCutscenePageKeepTheWayBackToTheLevelsAndToTheIntro()
    {
        using (Game g = new Game().Start("loader"))
        {
            g.Run("frames 10", "axis Horizontal -1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 1", "axis Horizontal 1", "frames 1",
                "axis Horizontal 0", "axis Vertical 1", "frames 1", "axis Vertical 0", "frames 1", "axis Horizontal 1", "frames 1", "axis Horizontal 0",
                "frames 1", "axis Horizontal 1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 1");
            // The long walk across the cutscene page, up and over must throw nothing, and section
            // one's pointer must still exist afterwards.
            Assert.DoesNotContain("Exception", g.Printed);
            Assert.NotNull(Game.Find("section1Pointer"));
            // Right then left from the next-group tile, back to the cutscene page: the intro tile plays.
            g.Run("axis Horizontal 1", "frames 1", "axis Horizontal 0", "frames 1", "axis Horizontal -1", "frames 1", "axis Horizontal 0", "press JoystickButton0",
                "frames 1", "axis Horizontal 1", "frames 1", "axis Horizontal 0", "press JoystickButton0", "frames 2");
            Assert.Contains("scene loaded: intro", g.Printed);
        }
    }

    [Fact]
    public void QuitPromptGoesBackThenButton1ReturnsToTheMainMenu()
    {
        using (Game g = new Game().Start("loader"))
        {
            levelSelectionMenuGS menu = Game.Find("levelSelectionMenu").GetComponent<levelSelectionMenuGS>();
            // Escape opens the quit prompt and turns off the menu's input. The first
            // JoystickButton1 only closes the prompt; a second one, with the prompt shut, loads
            // mainMenu.
            g.Run("frames 10", "press Escape");
            Assert.True(menu.quitMenu.active);
            Assert.False(menu.inputActive);
            g.Run("press JoystickButton1", "frames 1");
            Assert.False(menu.quitMenu.active);
            Assert.DoesNotContain("scene loaded: mainMenu", g.Printed);
            g.Run("press JoystickButton1", "frames 1");
            Assert.Contains("scene loaded: mainMenu", g.Printed);
        }
    }
}
