using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RobotTests
{
    /// <summary>
    /// Plays a level with floor on row 1 from x 1 to 10 and the given cells, four ints each:
    /// x, y, tile, layer 3 (a robot -601 faces left, 601 right; a door 15 in group 1).
    /// </summary>
    static Game Play(params int[] cells)
    {
        int[,,] t = new int[23, 9, 5];
        for (int x = 1; x <= 10; x++) t[x, 1, 0] = 1;
        for (int i = 0; i < cells.Length; i += 4)
        {
            t[cells[i], cells[i + 1], 0] = cells[i + 2];
            t[cells[i], cells[i + 1], 1] = cells[i + 2] == 15 ? 1 : 0;
            t[cells[i], cells[i + 1], 3] = cells[i + 3];
        }
        string level = "";
        foreach (int v in t) level += v + ",";
        Game g = new Game();
        PlayerPrefs.SetString("currentLevel", "b01l01");
        PlayerPrefs.SetString("b01l01", level);
        return g.Start("testLevel").Run("frames 2");
    }

    static gc Controller() { return (gc)Game.Find("gameController").GetComponent("gc"); }
    static float X(GameObject o) { return o.transform.position.x; }

    [Fact]
    public void ARobotWalksToThePlayerAndCatchesIt()
    {
        using (Game g = Play(2, 1, 501, 0, 8, 1, -601, 0))
        {
            GameObject robot = Game.Find("robot");
            g.Run("frames 50");
            Assert.InRange(X(robot), 27.5f, 28.5f);
            g.Run("touch player robot", "frames 20");
            Assert.Equal(-1, Controller().gameStatus);
            // The caught player is pulled to the robot, which stops there.
            Assert.Equal(X(robot), X(Game.Find("player")), 1);
            float x = X(robot);
            g.Run("wait 2.5");
            Assert.Equal(x, X(robot));
            Assert.Contains("ShowLoseMenu", g.Printed);
        }
    }

    [Fact]
    public void AScaredRobotWalksAwayAndDoesNotCatch()
    {
        using (Game g = Play(2, 1, 501, 0, 6, 1, -601, 0))
        {
            GameObject robot = Game.Find("robot");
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
        using (Game g = Play(2, 1, 501, 0, 6, 1, -601, 0))
        {
            GameObject robot = Game.Find("robot");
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
        using (Game g = Play(2, 1, 501, 0, 6, 1, -601, 0, 9, 1, 601, 0))
        {
            Assert.Equal(2, gc.totalRobots);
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
        using (Game g = Play(2, 1, 501, 0, 5, 1, 15, 1, 8, 1, 601, 0))
        {
            GameObject robot = Game.Find("robot");
            float low = 100, high = 0;
            for (int i = 0; i < 350; i++)
            {
                g.Run("frames 1");
                low = Mathf.Min(low, X(robot));
                high = Mathf.Max(high, X(robot));
            }
            Assert.Equal(40, high, 1);
            Assert.Equal(24, low, 1);
            Controller().ProcessComputerPress(1);
            g.Run("frames 450");
            Assert.True(X(robot) < 20);
        }
    }
}
