using UnityEngine;
using Xunit;

// The devices of a level, played through the testLevel scene: a row of cells on row 1.
public class DeviceTests
{
    static Game Play(params int[][] cells)
    {
        Game g = new Game();
        Levels.Save("b01l01", Levels.Make(cells));
        return g.Start("testLevel").Run("wait 1.5");
    }

    static bool Blocks(string name) { return Game.Find(name).collider.enabled; }

    [Fact]
    public void TheActionKeyAtAComputerOpensItsGroupsDoorAndClosesItAgain()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 507, 1 }, new[] { 3, 1, 15, 1, 0, 1 }, new[] { 4, 1, 1 }))
        {
            Assert.True(Blocks("door"));
            g.Run("press LeftAlt", "frames 2");
            Assert.False(Blocks("door"));
            g.Run("press LeftAlt", "frames 2");
            Assert.True(Blocks("door"));
        }
    }

    [Fact]
    public void APlayerHeldAtAClosedDoorRunsOnOnceItsComputerOpensIt()
    {
        using (Game g = Play(new[] { 1, 1, 501 }, new[] { 2, 1, 15, 2, 0, 1 }, new[] { 3, 1, 1 }, new[] { 4, 1, 7, 2 }))
        {
            g.Run("touch player door", "hold right", "wait 0.5");
            Assert.True(Game.Find("player").transform.position.x < 8);
            g.Run("send gameController ProcessComputerPress 2", "wait 1");
            Assert.True(Game.Find("player").transform.position.x > 8);
        }
    }

    [Fact]
    public void ATimerComputerSwitchesItsGroupUntilItsTimeRunsOutHeldWhilePaused()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 507, 1, 3 }, new[] { 3, 1, 15, 1, 0, 1 }, new[] { 4, 1, 1 }))
        {
            g.Run("touch player computer", "press LeftAlt", "frames 2");
            Assert.False(Blocks("door"));
            Assert.False(Blocks("computer"));
            Assert.Equal(3f, gc.timers[1, 1]);
            Assert.NotNull(Game.Find("timerGroup(Clone)"));
            g.Run("send gameController PauseGameplay", "wait 2", "send gameController UnpauseGameplay", "wait 2.5");
            Assert.False(Blocks("door"));
            g.Run("wait 0.6");
            Assert.True(Blocks("door"));
            Assert.True(Blocks("computer"));
            Assert.Null(Game.Find("timerGroup(Clone)"));
        }
    }

    [Theory]
    [InlineData(14)]
    [InlineData(16)]
    public void RunningIntoAZapperOrACrusherFailsThePlayer(int device)
    {
        using (Game g = Play(new[] { 1, 1, 501 }, new[] { 2, 1, 1 }, new[] { 3, 1, device, 1, 0, 1 }, new[] { 4, 1, 1 }))
        {
            g.Run("hold right", "wait 1");
            Assert.Equal(-1, Game.Find("gameController").GetComponent<gc>().gameStatus);
            Assert.True(Game.Find("player").transform.position.x < 11);
        }
    }

    [Fact]
    public void ACoinCountsOnce()
    {
        using (Game g = Play(new[] { 1, 1, 501 }, new[] { 2, 1, 1101 }, new[] { 3, 1, 1 }))
        {
            g.Run("touch player coin", "untouch player coin", "touch player coin", "frames 2");
            Assert.Equal(1, gc.coinsCollected);
            Assert.Contains("no contact", g.Printed);
        }
    }

    [Fact]
    public void ATransporterTakesThePlayerToTheOneChosenWithTheButtonHeld()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 520 }, new[] { 3, 1, 1 }, new[] { 5, 1, 20 }, new[] { 6, 1, 1 }, new[] { 8, 1, 20 }, new[] { 9, 1, 1 }))
        {
            g.Run("hold LeftAlt", "frames 2", "press right", "frames 2", "press right", "frames 2", "release LeftAlt", "wait 1");
            Assert.Equal(32f, Game.Find("player").transform.position.x);
            g.Run("touch player cursorGroup", "frames 1");
            Assert.False(Game.Find("cursorGroup"));
            // A choice cut short by a restart is forgotten: the player stays at the start.
            g.Run("hold LeftAlt", "frames 2", "press Escape", "release LeftAlt", "press JoystickButton0", "wait 2.5");
            Assert.Equal(new Vector3(8, 7, 0), Game.Find("player").transform.position);
        }
    }

    [Fact]
    public void TheActionKeyHidesThePlayerAndBringsItOut()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 512 }, new[] { 3, 1, 1 }))
        {
            playerController player = Game.Find("player").GetComponent<playerController>();
            g.Run("press LeftAlt", "wait 1");
            Assert.True(player.transform.position.z >= 4.5f);
            Assert.False(player.playerGeo.renderer.enabled);
            // Up with a sideways key does not run a hidden player out.
            g.Run("hold left", "frames 3", "hold up", "frames 10", "release up", "release left", "frames 1");
            Assert.Equal(8f, player.transform.position.x);
            g.Run("press LeftAlt", "wait 1");
            Assert.Equal(0f, player.transform.position.z);
            Assert.True(player.playerGeo.renderer.enabled);
        }
    }

    [Fact]
    public void AScareStationScaresTheRobotsForItsTimeThenReleasesThem()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 523, 0, 2 }, new[] { 3, 1, 1 }, new[] { 4, 1, -601 }))
        {
            g.Run("press LeftAlt", "frames 2");
            Assert.Equal(Game.Find("powerUp"), gc.robotsScared);
            Assert.Equal(1, gc.tileData[2, 1, 0]);
            g.Run("wait 2");
            Assert.Null(gc.robotsScared);
        }
    }

    [Fact]
    public void AGroupPressSkipsComputersAndTriggers()
    {
        using (Game g = Play(new[] { 0, 1, 501 }, new[] { 1, 1, 7, 1, 0, 1 }, new[] { 2, 1, 13, 1, 0, 1 }, new[] { 3, 1, 14, 1, 0, 1 }))
        {
            g.Run("send gameController ProcessComputerPress 1", "frames 1");
            Assert.Equal(1, gc.tileData[1, 1, 3]);
            Assert.Equal(1, gc.tileData[2, 1, 3]);
            Assert.Equal(-1, gc.tileData[3, 1, 3]);
            Assert.False(Blocks("zapper"));
        }
    }

    [Fact]
    public void AMeteorFiresOnce()
    {
        using (Game g = Play(new[] { 1, 1, 501 }, new[] { 3, 1, 15, 2, 0, 1 }, new[] { 5, 1, 17, 1, 0, -1 }))
        {
            Transform meteor = Game.Find("meteor").transform;
            g.Run("send gameController ProcessComputerPress 1", "frames 5");
            Assert.Equal(19f, meteor.position.x, 3);
            g.Run("touch meteor door", "frames 1");
            Assert.False(Game.Find("door"));
            Assert.Equal(1, gc.tileData[3, 1, 0]);
            g.Run("send gameController ProcessComputerPress 1", "frames 5");
            Assert.Equal(19f, meteor.position.x, 3);
        }
    }

    static Renderer Indicator(float x)
    {
        foreach (Transform t in Game.Find("colorIndicatorGroup").transform) if (t.position.x == x) return t.renderer;
        return null;
    }

    /// <summary>Whether the indicator at X goes dark within 20 frames.</summary>
    static bool Flashes(Game g, float x)
    {
        bool off = false;
        for (int n = 0; n < 20; n++)
        {
            g.Run("frames 1");
            off |= !Indicator(x).enabled;
        }
        return off;
    }

    [Fact]
    public void AtAComputerItsGroupsIndicatorsFlash()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 507, 1 }, new[] { 3, 1, 15, 1, 0, 1 }, new[] { 4, 1, 15, 2, 0, 1 }, new[] { 5, 1, 1 }))
        {
            g.Run("touch player computer");
            Assert.True(Flashes(g, 12));
            Assert.False(Flashes(g, 16));
            g.Run("untouch player computer");
            Assert.False(Flashes(g, 12));
        }
    }

    [Fact]
    public void AMeteorBreaksAWallAndADoorWithItsIndicator()
    {
        using (Game g = Play(new[] { 0, 1, 501 }, new[] { 2, 1, 15, 2, 0, 1 }, new[] { 4, 1, 10 }, new[] { 5, 1, 17, 1, 0, -1 }))
        {
            g.Run("send gameController ProcessComputerPress 1", "frames 5", "touch meteor wall", "frames 1");
            Assert.False(Game.Find("wall"));
            Assert.Equal(1, gc.tileData[4, 1, 0]);
            Assert.NotNull(Indicator(8));
            g.Run("touch meteor door", "frames 1");
            Assert.Null(Indicator(8));
            Assert.NotNull(Indicator(20));
        }
    }

    [Fact]
    public void AGroupPressReversesATreadmill()
    {
        using (Game g = Play(new[] { 1, 1, 501 }, new[] { 2, 1, 18, 1, 0, 1 }))
        {
            Transform gear = Game.Find("treadmill").GetComponent<movingFloor>().gear.transform;
            float z = gear.eulerAngles.z;
            g.Run("frames 5");
            Assert.Equal(-15f, (gear.eulerAngles.z - z + 540) % 360 - 180, 3);
            g.Run("send gameController ProcessComputerPress 1", "frames 1");
            z = gear.eulerAngles.z;
            g.Run("frames 5");
            Assert.Equal(15f, (gear.eulerAngles.z - z + 540) % 360 - 180, 3);
        }
    }

    [Theory]
    [InlineData(3, "poleBottom")]
    [InlineData(4, "tubeBottom")]
    public void AGroupPressReversesAPoleOrATube(int tile, string bottom)
    {
        using (Game g = Play(new[] { 1, 1, 501 }, new[] { 2, 2, tile, 1, 1, -1 }, new[] { 2, 1, tile, 1, -1, -1 }))
        {
            GameObject piece = Game.Find(bottom);
            System.Func<int> direction = () => tile == 3 ? piece.GetComponent<poleController>().direction : piece.GetComponent<tubeBeam>().direction;
            Assert.Equal(-1, direction());
            g.Run("send gameController ProcessComputerPress 1", "frames 1");
            Assert.Equal(1, direction());
            Assert.Equal(1, gc.tileData[2, 2, 3]);
        }
    }

    [Theory]
    [InlineData(24)]
    [InlineData(26)]
    public void ASleepOrDecoyStationHoldsForItsTimeThenEnds(int tool)
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 500 + tool, 0, 2 }, new[] { 3, 1, 1 }, new[] { 4, 1, -601 }))
        {
            System.Func<GameObject> source = () => tool == 24 ? gc.robotsSleeping : gc.decoyActive;
            GameObject decoy = Game.Find("powerUp").GetComponent<powerUp>().decoy;
            g.Run("press LeftAlt", "frames 2");
            Assert.Equal(Game.Find("powerUp"), source());
            Assert.Equal(tool == 26, decoy.active);
            g.Run("wait 2");
            Assert.Null(source());
            Assert.False(decoy.active);
        }
    }

    [Fact]
    public void AHammerStationPutsOutItsHammer()
    {
        using (Game g = Play(new[] { 1, 1, 1 }, new[] { 2, 1, 522 }, new[] { 3, 1, 1 }))
        {
            hammer tool = Game.Find("hammer").GetComponent<hammer>();
            g.Run("press LeftAlt", "wait 1");
            Assert.True(tool.hi.active && tool.hammerBase.active);
            Assert.True(tool.collider.enabled);
        }
    }
}
