/*
 * Plays saved levels in the testLevel scene. Play stores a level string under an id with
 * Levels.Save, starts the scene and runs 60 frames before any input. Input arrives as touches,
 * presses, holds and axis values. Results are read from gc's grid and counters, object positions,
 * prefs and the printed log. Positions follow the grid at 4 units per column and 7 per row, so the
 * player at cell (1,1) stands at (4,7,0) and the pod at (3,1) at (12,7,-3).
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    // A floor row: the player at cell 1, a pod at 2, holders at 3 (colour 0) and 5 (colour 1),
    // a second pod at 4, coins at 6 and 7.
    static readonly string TwoPods = Levels.Make(
        new[] { 1, 1, 501 }, new[] { 2, 1, 1, 0, 0, 0, 10 }, new[] { 3, 1, 9, 0, 1, -1 }, new[] { 4, 1, 1, 0, 0, 0, 10 },
        new[] { 5, 1, 9, 1, 1, -1 }, new[] { 6, 1, 1101 }, new[] { 7, 1, 1101 });
    /// <summary>
    /// Keeps only the player, the first pod and the colour-0 holder, so locking that one pod wins.
    /// </summary>
    static readonly string OnePod = Levels.Make(new[] { 1, 1, 501 }, new[] { 2, 1, 1, 0, 0, 0, 10 }, new[] { 3, 1, 9, 0, 1, -1 });

    /// <summary>Starts a saved level; the player is active after its one-second entry.</summary>
    static Game Play(string level, string id = "b01l01")
    {
        Game g = new Game();
        Levels.Save(id, level);
        return g.Start("testLevel").Run("frames 60");
    }

    /// <summary>Picks up the first free pod and drops it at holder CAGE.</summary>
    static void Carry(Game g, string cage)
    {
        // The pickup press follows a touch of crateGroup. The LeftAlt drop follows a touch of the
        // holder named by cage, 20 frames later.
        g.Run("touch player crateGroup", "press JoystickButton0", "frames 20", "touch player " + cage, "press LeftAlt", "frames 2");
    }

    [Fact]
    public void BuildLevelUnpacksTheGridAndPlacesEachPiece()
    {
        using (Game g = Play(Levels.Small))
        {
            // Cells that held the player and robot codes in the saved string read 1 in gc's grid,
            // while layer 4 of cell (3,1) keeps 10.
            Assert.Equal(1, gc.tileData[1, 1, 0]);
            Assert.Equal(1, gc.tileData[7, 2, 0]);
            Assert.Equal(10, gc.tileData[3, 1, 4]);
            Assert.Equal(new Vector3(4, 7, 0), Game.Find("player").transform.position);
            GameObject robot = Game.Find("robot");
            Assert.Equal("robotGroup", robot.transform.parent.name);
            Assert.Equal(14f, robot.transform.position.y); // it walks off: RobotTests check its facing
            Assert.Equal(new Vector3(12, 7, -3), Game.Find("crateGroup").transform.position);
            // gc.tileObject is indexed by column and row only; the holder at (5,1) is the object
            // named crateCage0.
            Assert.Equal(gc.tileObject[5, 1], Game.Find("crateCage0"));
            Assert.Equal(new Vector3(24, 7, 0), Game.Find("floorLadder").transform.position);
            Assert.Equal(new Vector3(24, 14, 0), Game.Find("ladderHalf").transform.position);
            Assert.Equal(1, gc.totalRobots);
            Assert.Equal(1, gc.coins);
            Assert.Equal(1, gc.cratesToLock);
        }
    }

    [Fact]
    public void TheRightKeyRunsTheCameraAlong()
    {
        using (Game g = Play(Levels.Small))
        {
            // Ten held frames take the player from x 4 to 6, 0.2 units a frame, and the camera
            // follows past 4.5.
            g.Run("hold right", "frames 10", "release right", "frames 1");
            Assert.Equal(6f, Game.Find("player").transform.position.x, 3);
            Assert.True(Camera.main.transform.position.x > 4.5f);
        }
    }

    [Fact]
    public void TheStickClimbsTheLadderToItsTop()
    {
        using (Game g = Play(Levels.Small))
        {
            // A hundred frames of stick right end at the ladder's column, x 24. With the stick
            // pushed up, the player then rises above the floor height of 7.
            g.Run("axis Horizontal 1", "frames 100", "axis Horizontal 0", "axis Vertical 1", "frames 10");
            Transform player = Game.Find("player").transform;
            Assert.Equal(24f, player.position.x, 3);
            Assert.True(player.position.y > 7.5f);
            // Touching ladderHalf sets the player at 14, the top; touching floorLadder on the way
            // down lands at 7.
            g.Run("frames 60", "touch player ladderHalf", "axis Vertical 0", "frames 2");
            Assert.Equal(14f, player.position.y, 3);
            g.Run("axis Vertical -1", "frames 10");
            Assert.True(player.position.y < 13.5f);
            g.Run("frames 60", "touch player floorLadder", "frames 5");
            Assert.Equal(7f, player.position.y, 3);
        }
    }

    [Fact]
    public void APodLockedInTheLastHolderWinsWithStarsAndTheNextLevel()
    {
        using (Game g = Play(TwoPods))
        {
            // After the first of two pods the text reads 1 TO GO and no win is printed; the second
            // lock wins.
            Carry(g, "crateCage0");
            Assert.Equal("1 TO GO", Game.Find("lockedText").GetComponent<SpriteText>().Text);
            Assert.NotNull(Game.Find("crateLocked"));
            Assert.DoesNotContain("SUCCESS", g.Printed);
            Carry(g, "crateCage1");
            Assert.Contains("SUCCESS!!!", g.Printed);
            g.Run("wait 0.5");
            Assert.NotNull(Game.Find("nextLevel"));
            // A win with no coins gives 1 star, adds it to totalStars and opens level 2. The next
            // level's string is saved before the two presses that load it.
            Assert.Equal(1, PlayerPrefs.GetInt("b01l01stars"));
            Assert.Equal(1, PlayerPrefs.GetInt("totalStars"));
            Assert.Equal(2, PlayerPrefs.GetInt("highestLevel"));
            PlayerPrefs.SetString("b01l02", OnePod);
            g.Run("press JoystickButton0", "wait 1", "press JoystickButton0", "frames 3");
            Assert.Equal("b01l02", PlayerPrefs.GetString("currentLevel"));
            Assert.Contains("scene loaded: testLevel", g.Printed.Substring(g.Printed.IndexOf("SUCCESS")));
        }
    }

    /// <summary>
    /// Stars are 1 plus the coins taken, and a worse result keeps the old score. For example, 2
    /// coins over an old 1 gives 3 stars and a total of 1 + (3 − 1) = 3, while 0 coins over an old
    /// 2 leaves both at 2.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 1, 1)]
    [InlineData(1, 0, 2, 2)]
    [InlineData(2, 1, 3, 3)]
    [InlineData(0, 2, 2, 2)]
    public void StarsCountTheCoinsAndKeepTheBest(int coins, int oldStars, int stars, int total)
    {
        using (Game g = new Game())
        {
            PlayerPrefs.SetInt("b01l01stars", oldStars);
            PlayerPrefs.SetInt("totalStars", oldStars);
            Levels.Save("b01l01", TwoPods);
            g.Start("testLevel").Run("frames 60");
            for (int n = 0; n < coins; n++) g.Run("touch player coin");
            Carry(g, "crateCage0");
            Carry(g, "crateCage1");
            Assert.Equal(stars, PlayerPrefs.GetInt("b01l01stars"));
            Assert.Equal(total, PlayerPrefs.GetInt("totalStars"));
        }
    }

    [Theory]
    [InlineData(26, 20)]
    [InlineData(27, 21)]
    public void AGateLevelOpensTheNextOnlyWithEnoughStars(int starsBefore, int highest)
    {
        using (Game g = new Game())
        {
            // From level 20, the one-star win with 26 stars before leaves highestLevel at 20. With
            // 27 it becomes 21, and the saved b01l21 plays after a press.
            PlayerPrefs.SetInt("totalStars", starsBefore);
            PlayerPrefs.SetInt("highestLevel", 20);
            PlayerPrefs.SetString("b01l21", OnePod);
            Levels.Save("b01l20", OnePod);
            g.Start("testLevel").Run("frames 60");
            Carry(g, "crateCage0");
            Assert.Equal(highest, PlayerPrefs.GetInt("highestLevel"));
            if (highest == 21)
            {
                g.Run("wait 1.5", "press JoystickButton0", "frames 3");
                Assert.Equal("b01l21", PlayerPrefs.GetString("currentLevel"));
            }
        }
    }

    [Fact]
    public void CaughtByARobotAtAHolderShowsTheLoseMenuOnceAndRetries()
    {
        using (Game g = Play(Levels.Small))
        {
            // A robot touching the player while the pod is carried at the holder loses. After 3.2
            // seconds the lose menu offers retry but no next level.
            g.Run("touch player crateGroup", "press JoystickButton0", "frames 20", "touch player crateCage0", "touch player robot", "wait 3.2");
            Assert.DoesNotContain("SUCCESS", g.Printed);
            Assert.NotNull(Game.Find("retry"));
            Assert.Null(Game.Find("nextLevel"));
            // A second PlayerFailed leaves the menu as it was, so the selection moved by the down
            // press is still 2.
            g.Run("press down", "send gameController PlayerFailed", "wait 3.2");
            Assert.Equal(2, Game.Find("winLoseMenu").GetComponent<winLoseMenu>().selection);
            g.Run("press up", "frames 1", "press JoystickButton0", "frames 3");
            Assert.Null(Game.Find("retry"));
            // Two "scene loaded" lines split the log into three parts: the first start and one
            // reload from Retry.
            Assert.Equal(1, g.Printed.Split("scene loaded").Length - 2);
        }
    }

    [Theory]
    [InlineData(3, "floorPole")]
    [InlineData(4, "floorTube")]
    public void APoleOrATubeSlidesThePlayerDownToItsFoot(int tile, string foot)
    {
        // A pole or tube spans (2,2) and its foot (2,1), with floors on either side at row 1; the
        // player starts at (1,2).
        using (Game g = Play(Levels.Make(new[] { 1, 2, 501 }, new[] { 2, 2, tile, 0, 1, -1 }, new[] { 2, 1, tile, 0, -1, -1 }, new[] { 1, 1, 1 }, new[] { 3, 1, 1 })))
        {
            Transform player = Game.Find("player").transform;
            // Moving right to x 8 and pushing down starts the slide, which is still between
            // heights 8 and 12 thirty frames later. Touching the named foot then sets y to 7.
            g.Run("axis Horizontal 1", "frames 20", "axis Horizontal 0", "axis Vertical -1", "frames 10", "axis Vertical 0", "frames 30");
            Assert.Equal(8f, player.position.x, 3);
            Assert.InRange(player.position.y, 8f, 12f);
            g.Run("touch player " + foot, "frames 30");
            Assert.Equal(7f, player.position.y, 3);
        }
    }

    [Fact]
    public void AnEdgeStopsTheRunAfterAWallBehindIsLeft()
    {
        using (Game g = Play(Levels.Make(new[] { 0, 1, 10 }, new[] { 1, 1, 501 })))
        {
            // After a touch of floorSideRight and then leaving a wall, ten frames of holding right
            // keep x at 4.
            g.Run("touch player floorSideRight", "touch player wall", "untouch player wall", "hold right", "frames 10");
            Assert.Equal(4f, Game.Find("player").transform.position.x);
        }
    }

    [Fact]
    public void APickedUpPodEndsInThePlayersHands()
    {
        using (Game g = Play(OnePod))
        {
            g.Run("touch player crateGroup", "press JoystickButton0", "frames 30");
            GameObject player = Game.Find("player");
            // Once picked up, the pod group is parented to the player and pickingUpCrate is false
            // again.
            Assert.Equal(player.transform, Game.Find("crateGroup").transform.parent);
            Assert.False(player.GetComponent<playerController>().pickingUpCrate);
        }
    }

    [Fact]
    public void APodDroppedByAClimbDuringItsPickUpStaysInItsCell()
    {
        using (Game g = Play(Levels.Make(new[] { 3, 1, 502, 0, -1, 0, 10 }, new[] { 3, 2, 2, 0, 1 })))
        {
            // Climbing three frames into the pickup leaves the pod at (12,7,-3), its own cell
            // (3,1).
            g.Run("touch player crateGroup", "press JoystickButton0", "frames 3", "hold up", "frames 10", "release up", "frames 30");
            Assert.Equal(new Vector3(12, 7, -3), Game.Find("crateGroup").transform.position);
        }
    }

    [Theory]
    [InlineData(true, 1, "testLevel")]
    [InlineData(true, 2, "loader")]
    [InlineData(false, 1, "loader")]
    public void TheEndMenusReplayOrGoToTheLevelMenu(bool win, int downs, string scene)
    {
        using (Game g = Play(win ? OnePod : Levels.Small))
        {
            if (win) Carry(g, "crateCage0"); else g.Run("touch player robot");
            g.Run("wait 3.2");
            // One down press after a win picks replay and reloads testLevel. Two after a win, or
            // one after a loss, load loader, with exactly two scene loads in the log either way.
            for (int n = 0; n < downs; n++) g.Run("press down", "frames 1");
            g.Run("press JoystickButton0", "frames 3");
            Assert.StartsWith("scene loaded: " + scene, g.Printed.Substring(g.Printed.LastIndexOf("scene loaded")));
            Assert.Equal(2, g.Printed.Split("scene loaded").Length - 1);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheLevelMusicPlaysAtTheSavedVolumeAndEndsWithAJingle(bool win)
    {
        using (Game g = new Game())
        {
            // The 0.3 music pref sets the volume of the looping stage track. A win or a failure
            // swaps in a one-shot jingle at 0.5.
            PlayerPrefs.SetFloat("musicVolume", 0.3f);
            Levels.Save("b01l02", OnePod);
            g.Start("testLevel").Run("frames 60");
            AudioSource music = Game.Find("music").audio;
            Assert.StartsWith("music/stage", music.clip.name);
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(0.3f, music.volume);
            if (win) Carry(g, "crateCage0"); else g.Run("send gameController PlayerFailed", "frames 1");
            Assert.Equal(win ? "music/winMusic" : "music/failMusic", music.clip.name);
            Assert.True(music.isPlaying && !music.loop);
            Assert.Equal(0.5f, music.volume);
        }
    }
}
