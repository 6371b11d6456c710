/*
 * Each test builds a ten-cell floor with Play, adds robots and other tiles, starts testLevel, and
 * checks robots through their world x, gameStatus and gc.totalRobots. World x is four units a
 * cell: a robot placed in cell 8 stands at 32, and walking covers about 2 units in 25 frames.
 * Contacts come from touch commands rather than from walking. Several tests call the component's
 * methods directly through Controller(). Tests that move the player first run 58 frames, which
 * with Play's 2 makes the same 60 frames PauseTests waits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RobotTests
{
    /// <summary>Plays a floor on row 1 from x 1 to 10 with the player at 2 and the given cells
    /// ({ x, y, tile, colour, stack, state }; a robot -601 faces left, 601 right).</summary>
    static Game Play(params int[][] cells)
    {
        // Cells 1 to 10 of row 1 get tile 1, except cell 2, which gets 501 (the player). The given
        // cells come after these in Concat, so Make writes them over the floor: { 5, 1, 15, 1, 0,
        // 1 } replaces tile 1 at cell 5 and also sets colour, stack and state.
        List<int[]> all = Enumerable.Range(1, 10).Select(x => new[] { x, 1, x == 2 ? 501 : 1 }).ToList();
        Game g = new Game();
        Levels.Save("b01l01", Levels.Make(all.Concat(cells).ToArray()));
        return g.Start("testLevel").Run("frames 2");
    }

    /// <summary>
    /// The component is fetched by its type name and cast, so a rename on the scene side fails here
    /// at run time.
    /// </summary>
    static gc Controller() { return (gc)Game.Find("gameController").GetComponent("gc"); }
    static float X(GameObject o) { return o.transform.position.x; }

    [Fact]
    public void ARobotWalksToThePlayerAndCatchesIt()
    {
        using (Game g = Play(new[] { 8, 1, -601 }))
        {
            GameObject robot = Game.Find("robot");
            g.Run("frames 50");
            // The robot, facing left in cell 8 (x 32), has walked about one cell toward the player
            // after 50 frames.
            Assert.InRange(X(robot), 27.5f, 28.5f);
            g.Run("touch player robot", "frames 20");
            // A gameStatus of -1 marks the catch, where 0 means play goes on.
            Assert.Equal(-1, Controller().gameStatus);
            // The caught player is pulled to the robot, which stops there.
            Assert.Equal(X(robot), X(Game.Find("player")), 1);
            float x = X(robot);
            g.Run("wait 2.5");
            // After the catch the robot stays put for the whole 2.5 seconds, and the retry object
            // is shown by then.
            Assert.Equal(x, X(robot));
            Assert.NotNull(Game.Find("retry"));
        }
    }

    [Fact]
    public void AScaredRobotWalksAwayAndDoesNotCatch()
    {
        using (Game g = Play(new[] { 6, 1, -601 }))
        {
            GameObject robot = Game.Find("robot");
            // The robot in cell 6 (x 24) faces left, yet once scared it walks right: to about 26
            // after 25 frames and 28 after 25 more. A touch in that state leaves gameStatus at 0.
            Controller().ScareRobots(Controller().gameObject);
            g.Run("frames 25");
            Assert.InRange(X(robot), 25.5f, 26.5f);
            g.Run("touch player robot", "frames 25");
            Assert.Equal(0, Controller().gameStatus);
            Assert.InRange(X(robot), 27.5f, 28.5f);
        }
    }

    [Fact]
    public void ASleepingRobotStandsUntilItWakes()
    {
        using (Game g = Play(new[] { 6, 1, -601 }))
        {
            GameObject robot = Game.Find("robot");
            // While asleep the robot keeps its x for 50 frames. After ExitSleep it walks left
            // about 2 units in 25 frames.
            Controller().EnterSleep(Controller().gameObject);
            float x = X(robot);
            g.Run("frames 50");
            Assert.Equal(x, X(robot));
            Controller().ExitSleep(Controller().gameObject);
            g.Run("frames 25");
            Assert.Equal(x - 2, X(robot), 1);
        }
    }

    [Fact]
    public void AZappedRobotIsGoneAndCountedOut()
    {
        using (Game g = Play(new[] { 6, 1, -601 }, new[] { 9, 1, 601 }))
        {
            Assert.Equal(2, gc.totalRobots);
            // The last two arguments match the cell (6, 1) of the robot that disappears. The one
            // left is the right-facing robot from cell 9 (x 36), already past 36.
            Controller().CheckForCollision(14, 6, 1);
            g.Run("frames 1");
            List<GameObject> robots = Engine.AllObjects().Where(o => o.name == "robot").ToList();
            Assert.Single(robots);
            Assert.True(X(robots[0]) > 36);
            Assert.Equal(1, gc.totalRobots);
            Assert.Equal(0, Controller().gameStatus);
        }
    }

    [Fact]
    public void ARobotTurnsAtTheFloorsEndAndAtAClosedDoorOnly()
    {
        using (Game g = Play(new[] { 5, 1, 15, 1, 0, 1 }, new[] { 8, 1, 601 }))
        {
            GameObject robot = Game.Find("robot");
            float low = 100, high = 0;
            // For 350 frames the extremes of the robot's x are tracked. It turns at 40 (cell 10,
            // the floor's end) and at 24 (cell 6, next to the tile at cell 5). After the computer
            // press and 450 more frames it is below 20, past cell 5.
            for (int i = 0; i < 350; i++)
            {
                g.Run("frames 1");
                low = Mathf.Min(low, X(robot));
                high = Mathf.Max(high, X(robot));
            }
            Assert.Equal(40, high, 1);
            Assert.Equal(24, low, 1);
            g.Run("send gameController ProcessComputerPress 1", "frames 450");
            Assert.True(X(robot) < 20);
        }
    }

    [Fact]
    public void ACradleRobotWaitsForItsLaunch()
    {
        using (Game g = Play(new[] { 8, 1, 19, 1 }))
        {
            GameObject robot = Game.Find("robot");
            g.Run("frames 50");
            // The robot in the cell with tile 19 keeps x 32 and is already counted. It moves about
            // 2 units within 25 frames of the computer press.
            Assert.Equal(32f, X(robot));
            Assert.Equal(1, gc.totalRobots);
            g.Run("send gameController ProcessComputerPress 1", "frames 25");
            Assert.Equal(34f, X(robot), 1);
        }
    }

    [Fact]
    public void ARobotFromBelowCatchesAClimberOnTheLadder()
    {
        // The cells at column 4 carry the same tile, stack and state values that Levels.Small uses
        // for its ladder. The player walks right from cell 2 and climbs for 6 frames before the
        // robot from cell 9 touches it.
        using (Game g = Play(new[] { 4, 1, 2, 0, -1 }, new[] { 4, 2, 2, 0, 1 }, new[] { 9, 1, -601 }))
        {
            g.Run("frames 58", "hold right", "frames 40", "release right", "hold up", "frames 6", "release up");
            g.Run("touch player robot", "wait 1.2");
            // Held at the ladder's column, the lose menu a second later (not two).
            Assert.Equal(16f, X(Game.Find("player")));
            Assert.NotNull(Game.Find("retry"));
        }
    }

    [Fact]
    public void ARobotMeetingAReadyMagnetIsHeld()
    {
        using (Game g = Play(new[] { 3, 1, 25 }, new[] { 10, 1, -601 }))
        {
            GameObject robot = Game.Find("robot");
            g.Run("frames 58", "hold right", "frames 25", "release right", "press LeftAlt", "frames 40");
            // A touch between the robot and the object named magnet holds the robot. Its x then
            // stays fixed for 50 frames, and a magnetFull object appears.
            g.Run("touch robot magnet", "frames 1");
            float x = X(robot);
            g.Run("frames 50");
            Assert.Equal(x, X(robot));
            Assert.NotNull(Game.Find("magnetFull"));
            // A robot meeting the full magnet frees the one it holds.
            g.Run("touch robot magnetFull", "frames 25");
            // The freed robot walks left again, about 2 units in 25 frames.
            Assert.Equal(x - 2, X(robot), 1);
        }
    }

    [Fact]
    public void AMeteorHittingARobotCountsItOut()
    {
        using (Game g = Play(new[] { 6, 1, -601 }, new[] { 9, 1, 17, 1, 0, -1 }))
        {
            g.Run("send gameController ProcessComputerPress 1", "frames 1", "touch meteor robot", "frames 1");
            // Assert.False takes the GameObject through Unity's conversion to bool, which is false
            // when Find returns nothing.
            Assert.False(Game.Find("robot"));
            Assert.Equal(0, gc.totalRobots);
            Assert.Equal(0, Controller().gameStatus);
        }
    }

    [Fact]
    public void AnArmedPodBlowsUpTheRobotAndTheOthersCelebrate()
    {
        // The pod at cell 3 (tile 21, crate value 10) is carried toward the robot from cell 7 and
        // set down with LeftAlt. The touch then removes that robot, leaving the right-facing one
        // from cell 10. That robot stands still for 50 frames while gameStatus is -1.
        using (Game g = Play(new[] { 3, 1, 21, 0, 0, 0, 10 }, new[] { 7, 1, -601 }, new[] { 10, 1, 601 }))
        {
            g.Run("frames 58", "touch player crateGroup", "press JoystickButton0", "frames 20", "hold right", "frames 25", "release right", "press LeftAlt", "frames 5");
            g.Run("touch player robot", "frames 1");
            List<GameObject> robots = Engine.AllObjects().Where(o => o.name == "robot").ToList();
            Assert.Single(robots);
            Assert.Equal(1, gc.totalRobots);
            Assert.Equal(-1, Controller().gameStatus);
            float x = X(robots[0]);
            g.Run("frames 50");
            Assert.Equal(x, X(robots[0]));
        }
    }
}
