/*
 * Each test saves a level with Levels.Save, starts the testLevel scene through Game and drives it
 * with scripted input. It then reads the results from scene objects, PlayerPrefs and the lines the
 * game printed. The pause tests take a position while paused and compare it after more frames have
 * run. The solution tests replay a run in one of two ways. In the first, a win in one Game stores
 * a solution string, and a second Game replays it from the loader's pause menu. In the second,
 * Replay puts a hand-written string in PlayerPrefs before the level starts.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// The default id is not b01l01, the one whose tutorial a later test checks; a caller passes
    /// that id to get it. The 60 frames run before any test input is sent.
    /// </summary>
    static Game Play(string id = "b01l02")
    {
        Game g = new Game();
        Levels.Save(id, Levels.Small);
        return g.Start("testLevel").Run("frames 60");
    }

    [Fact]
    public void EscapePausesThePlayUntilButtonOneResumes()
    {
        using (Game g = Play())
        {
            Transform player = Game.Find("player").transform;
            g.Run("hold right", "frames 5", "press Escape", "frames 1");
            // The x value is taken after the pause and one frame, so the five frames of walking
            // before it are left out. While paused the player must stay at x through 20 frames,
            // even though right is still held.
            float x = player.position.x;
            Assert.True(gc.gameplayPaused);
            Assert.NotNull(Game.Find("inGameMenu"));
            g.Run("frames 20");
            Assert.Equal(x, player.position.x);
            g.Run("press JoystickButton1", "frames 5");
            Assert.False(gc.gameplayPaused);
            Assert.Null(Game.Find("inGameMenu"));
            // Right is still held across the resume, so the player moves on past x without a new
            // press.
            Assert.True(player.position.x > x);
            // Every clip runs again at its speed; none is started by the resume.
            Assert.Equal(1f, player.animation["playerSlammedAndKickedAway_freeFalling"].speed);
            Assert.False(player.animation.IsPlaying("playerSlammedAndKickedAway_freeFalling"));
        }
    }

    [Fact]
    public void RestartReloadsTheLevelUnpausedAndLevelMenuLoadsTheLoader()
    {
        using (Game g = Play())
        {
            g.Run("hold right", "frames 10", "release right", "press Escape", "press JoystickButton0", "frames 5");
            // Splitting on the marker and subtracting one counts its occurrences: the first load
            // plus the restart gives 2.
            Assert.Equal(2, g.Printed.Split("scene loaded: testLevel").Length - 1);
            Assert.False(gc.gameplayPaused);
            // A restarted player is back at x 4, its start cell 1 at four units a cell (RobotTests
            // shows a robot in cell 8 at 32).
            Assert.Equal(4f, Game.Find("player").transform.position.x);
            // After the restart the level again gets 60 frames before input, as Play gives it.
            g.Run("frames 60", "hold right", "frames 5");
            Assert.True(Game.Find("player").transform.position.x > 4f);
            // Two down presses move the pause menu selection before button 0 confirms, and the
            // loader scene must then load.
            g.Run("press Escape", "press down", "frames 1", "press down", "press JoystickButton0", "frames 5");
            Assert.Contains("scene loaded: loader", g.Printed);
        }
    }

    [Fact]
    public void TheFirstLevelsTutorialFollowsThePlayer()
    {
        using (Game g = Play("b01l01"))
        {
            SpriteText text = Game.Find("tutorialText").GetComponent<SpriteText>();
            Assert.Equal("To move: use the analog stick or the D-pad.", text.Text);
            g.Run("hold right", "frames 5");
            Assert.Equal("Move to the pod.", text.Text);
            // A touch command makes the contact directly instead of walking the player to the pod.
            g.Run("touch player crateGroup", "frames 2");
            Assert.Equal("Press the A button to pick up the pod when it's lit up.", text.Text);
            g.Run("press JoystickButton0", "frames 20");
            Assert.Equal("Move to the pod holder.", text.Text);
            g.Run("touch player crateCage0", "frames 2");
            Assert.Equal("Press the A button to place the pod.", text.Text);
            // The LeftAlt press places the pod. The tutorial menu it opens must be gone half a
            // second later.
            g.Run("press LeftAlt", "frames 2");
            Assert.NotNull(Game.Find("inGameTutorialMenu"));
            g.Run("wait 0.5");
            Assert.Null(Game.Find("inGameTutorialMenu"));
        }
    }

    [Fact]
    public void ShowSolutionReplaysTheRecordedRunToTheSameWin()
    {
        string solution;
        using (Game g = new Game())
        {
            Levels.Save("b01l01", Levels.Small);
            // With editorInUse set, the win leaves the recorded run in PlayerPrefs "solution", and
            // only its first values are checked.
            PlayerPrefs.SetString("editorInUse", "true");
            g.Start("testLevel").Run("frames 60", "hold right", "frames 25", "release right", "touch player crateGroup",
                "press JoystickButton0", "frames 20", "hold right", "frames 10", "release right", "touch player crateCage0", "press LeftAlt", "frames 2");
            Assert.Contains("SUCCESS!!!", g.Printed);
            solution = PlayerPrefs.GetString("solution");
            Assert.StartsWith("-9,0,-25,8,0,16,", solution);
        }
        // Here the level is stored without setting currentLevel, and the recorded run is stored
        // under "s_b01l01". The loader, then Escape, down and button 0 in the pause menu lead to a
        // reload of testLevel.
        using (Game g = new Game())
        {
            PlayerPrefs.SetString("b01l01", Levels.Small);
            PlayerPrefs.SetString("s_b01l01", solution);
            g.Start("loader").Run("frames 10", "press JoystickButton0", "frames 2", "frames 60", "press Escape", "press down", "press JoystickButton0");
            while (g.Printed.Split("scene loaded: testLevel").Length < 3) g.Run("frames 1");
            g.Run("frames 85");
            Assert.NotNull(Game.Find("playbackMessage"));
            Transform player = Game.Find("player").transform;
            // Positions are compared to three decimal places because the replayed motion may not
            // land exactly on whole units.
            Assert.Equal(9f, player.position.x, 3);
            g.Run("touch player crateGroup", "frames 21", "frames 10");
            Assert.Equal(11f, player.position.x, 3);
            g.Run("touch player crateCage0", "frames 3");
            Assert.Contains("SUCCESS!!!", g.Printed);
        }
    }

    [Fact]
    public void WhilePausedTheMusicIsMutedAndAMeteorAndAPodsTweenHoldStill()
    {
        using (Game g = new Game())
        {
            // The pod at cell 2 carries a crate value of 10, and the extra cell at column 9 has
            // stack 0 and state -1. The scripted computer press, pickup and Escape leave the pod
            // moving and the level paused.
            Levels.Save("b01l02", Levels.Make(new[] { 1, 1, 501 }, new[] { 2, 1, 1, 0, 0, 0, 10 }, new[] { 3, 1, 1 }, new[] { 9, 1, 17, 1, 0, -1 }));
            g.Start("testLevel").Run("frames 60", "send gameController ProcessComputerPress 1", "touch player crateGroup", "press JoystickButton0", "frames 5", "press Escape");
            Transform meteor = Game.Find("meteor").transform, pod = Game.Find("crateGroup").transform;
            Vector3 m = meteor.position, p = pod.position;
            g.Run("frames 20");
            // Paused music is at volume 0 and returns to 0.5 on resume, the same value TitleTests
            // shows saved for music on.
            Assert.Equal(0f, Game.Find("music").audio.volume);
            Assert.Equal(m, meteor.position);
            Assert.Equal(p, pod.position);
            g.Run("press JoystickButton1", "frames 20");
            Assert.Equal(0.5f, Game.Find("music").audio.volume);
            Assert.True(meteor.position.x < m.x);
            // Once resumed, the pod's motion ends on the player's position.
            Assert.Equal(Game.Find("player").transform.position, pod.position);
        }
    }

    /// <summary>Plays the small level replaying SOLUTION for 80 frames.</summary>
    static Game Replay(string solution)
    {
        Game g = new Game();
        Levels.Save("b01l02", Levels.Small);
        // Both keys are set before Start so the level reads them when it loads.
        PlayerPrefs.SetInt("playSolution", 1);
        PlayerPrefs.SetString("solution", solution);
        return g.Start("testLevel").Run("frames 80");
    }

    [Fact]
    public void AnEmptyStepInASolutionPressesNothingAndTheReplayGoesOn()
    {
        // The string has an empty entry between two commas. The replay must print no exception and
        // still move the player past x 5 from its start at 4.
        using (Game g = Replay("0,,-200,8,"))
        {
            Assert.DoesNotContain("Exception", g.Printed);
            Assert.True(Game.Find("player").transform.position.x > 5f);
        }
    }

    [Fact]
    public void RealInputStopsTheSolutionReplay()
    {
        using (Game g = Replay("-200,8,"))
        {
            Transform player = Game.Find("player").transform;
            Assert.NotNull(Game.Find("playbackMessage"));
            float x = player.position.x;
            // An axis command counts as real input: it ends the playback message and moves the
            // player left of where the replay had it.
            g.Run("axis DPadLR -1", "frames 10", "axis DPadLR 0", "frames 20");
            Assert.Null(Game.Find("playbackMessage"));
            Assert.True(player.position.x < x);
        }
    }
}
