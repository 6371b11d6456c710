// The user-level menu in the editor's menu, its list served by the game-server stand-in.
using System;
using UnityEngine;
using Xunit;

public class UserLevelTests
{
    /// <summary>
    /// Each pod has a crate value of 10 and sits next to a holder tile. TwoPods adds a second pair
    /// whose holder has colour 1.
    /// </summary>
    static readonly string OnePod = Levels.Make(new[] { 1, 1, 501 }, new[] { 2, 1, 1, 0, 0, 0, 10 }, new[] { 3, 1, 9, 0, 1, -1 });
    static readonly string TwoPods = Levels.Make(new[] { 1, 1, 501 }, new[] { 2, 1, 1, 0, 0, 0, 10 }, new[] { 3, 1, 9, 0, 1, -1 },
        new[] { 4, 1, 1, 0, 0, 0, 10 }, new[] { 5, 1, 9, 1, 1, -1 });
    // DLC tiles under an actor: the player on a hiding cell (12), a robot facing left in a cradle (19).
    static readonly string Hiding = Levels.Make(new[] { 1, 1, 512 });
    static readonly string Cradle = Levels.Make(new[] { 1, 1, 501 }, new[] { 2, 1, -619 });

    /// <summary>Opens the editor's menu and fetches the list of the levels given as (lid, level).</summary>
    static Game Menu(GameServer server, params object[] levels)
    {
        // Each (lid, level) pair becomes one '|'-separated record. For example, the pair at index
        // 2 with lid 8 gives author8, the fixed 1, 2, 3 and 0, the level string, level8 and a
        // ranking of 40 + 2 = 42.
        for (int i = 0; i < levels.Length; i += 2)
            server.levels.Add(levels[i] + "|author" + levels[i] + "|1|2|3|0|" + levels[i + 1] + "|level" + levels[i] + "|" + (40 + i) + "|5|2026-12-13");
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
        // totalUserLevels is static, so it is cleared before the list is fetched again.
        levelData.totalUserLevels = 0;
        // The tap opens the editor's menu, StartUserLevels asks the server for the list, and
        // Answered waits until "Loading levels..." is replaced.
        Game g = new Game().Start("editor").Run("tap 192 44", "frames 1", "send userLevelMenu StartUserLevels");
        NewUserTests.Answered(g, "userLevelStatusText", "Loading levels...");
        return g;
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<SpriteText>().Text; }
    /// <summary>
    /// The preview's tile data, joined with commas, is compared with the string Make built for the
    /// level shown.
    /// </summary>
    static string Preview() { return string.Join(",", GameObject.Find("levelTileIcons").GetComponent<levelTileIcons>().tileData); }

    [Fact]
    public void TheListComesFromTheServerAndShowsOneLevelAtATime()
    {
        using (GameServer server = new GameServer(0))
        using (Game g = Menu(server, 7, OnePod, 8, TwoPods))
        {
            Assert.Equal(2, levelData.totalUserLevels);
            UserLevelFields second = levelData.userLevels[1];
            Assert.Equal(new object[] { 8, "author8", 1, 2, 3, 0, TwoPods, "level8", 42, 5, "2026-12-13" },
                new object[] { second.lid, second.author, second.difficulty, second.difficultyVotes, second.downloads, second.flag, second.levelData, second.name, second.ranking, second.rankingVotes, second.created });
            Assert.Equal(new[] { "level7", "BY author7", "RANKING 40" }, new[] { Text("userLevelNameText"), Text("userLevelAuthorText"), Text("userLevelRankingText") });
            Assert.Equal(OnePod, Preview());
            // NextLevel moves from the last level back to the first, and PreviousLevel steps back
            // from it to the last.
            g.Run("send userLevelMenu NextLevel");
            Assert.Equal("level8", Text("userLevelNameText"));
            Assert.Equal(TwoPods, Preview());
            g.Run("send userLevelMenu NextLevel");
            Assert.Equal(OnePod, Preview());
            g.Run("send userLevelMenu PreviousLevel");
            Assert.Equal(TwoPods, Preview());
        }
    }

    [Fact]
    public void ALevelWithDlcTilesIsNotPlayed()
    {
        using (GameServer server = new GameServer(0))
        using (Game g = Menu(server, 7, OnePod, 9, Hiding, 10, Cradle))
        {
            userLevelMenu menu = GameObject.Find("userLevelMenu").GetComponent<userLevelMenu>();
            Assert.False(menu.usingDLC);
            for (int lid = 9; lid <= 10; lid++)
            {
                // Lids 9 and 10 are reached in turn. Each refusal sets usingDLC, keeps the editor
                // scene and writes no _played key.
                g.Run("send userLevelMenu NextLevel", "send userLevelMenu PlayLevel", "frames 2");
                Assert.True(menu.usingDLC);
                Assert.Equal("DLC NEEDED", Text("userLevelStatusText"));
                Assert.Equal("editor", Application.loadedLevelName);
                Assert.False(PlayerPrefs.HasKey(lid + "_played"));
            }
            // From lid 10 the next level is lid 7 again, and showing it clears usingDLC.
            g.Run("send userLevelMenu NextLevel");
            Assert.False(menu.usingDLC);
            // A menu made anew, its level not yet shown, checks the level it is asked to play.
            g.Run("send userLevelMenu NextLevel", "scene editor", "tap 192 44", "frames 1", "send userLevelMenu PlayLevel", "frames 2");
            Assert.Equal("editor", Application.loadedLevelName);
            Assert.False(PlayerPrefs.HasKey("9_played"));
        }
    }

    [Fact]
    public void PlaysALevelAWinMarksItCompletedAndNextPlaysTheNextUserLevelWithoutDlc()
    {
        using (GameServer server = new GameServer(0))
        using (Game g = Menu(server, 7, OnePod, 9, Hiding, 10, Cradle, 8, TwoPods))
        {
            // The finally clears the static playingCustomLevel flag even when an assert throws.
            try
            {
                g.Run("send userLevelMenu PlayLevel", "frames 60");
                Assert.Equal("testLevel", Application.loadedLevelName);
                Assert.Equal(1, PlayerPrefs.GetInt("7_played"));
                // Lid 7 is OnePod, so the level plays with one crate to lock.
                Assert.Equal(1, gc.cratesToLock);
                g.Run("touch player crateGroup", "press JoystickButton0", "frames 20", "touch player crateCage0", "press LeftAlt", "frames 2");
                Assert.Equal(1, PlayerPrefs.GetInt("7_completed"));
                // After the win, button 0 skips lids 9 and 10, both needing DLC, and plays lid 8,
                // TwoPods, with two crates to lock.
                g.Run("wait 1.5", "press JoystickButton0", "frames 3");
                Assert.Equal(1, PlayerPrefs.GetInt("8_played"));
                Assert.False(PlayerPrefs.HasKey("9_played") || PlayerPrefs.HasKey("10_played"));
                Assert.Equal(2, gc.cratesToLock);
            }
            finally { levelData.playingCustomLevel = false; }
        }
    }
}
