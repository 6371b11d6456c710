using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void BuildLevelUnpacksTheGridAndPlacesEachPiece()
    {
        using (Game g = new Game())
        {
            Levels.Save("b01l01", Levels.Small);
            g.Start("testLevel").Run("frames 2");
            Assert.Equal(1, gc.tileData[1, 1, 0]);
            Assert.Equal(1, gc.tileData[7, 2, 0]);
            Assert.Equal(10, gc.tileData[3, 1, 4]);
            Assert.Equal(new Vector3(4, 7, 0), Game.Find("player").transform.position);
            GameObject robot = Game.Find("robot");
            Assert.Equal("robotGroup", robot.transform.parent.name);
            Assert.Equal(90f, robot.transform.eulerAngles.y);
            Assert.Equal(new Vector3(12, 7, -3), Game.Find("crateGroup").transform.position);
            Assert.Equal(gc.tileObject[5, 1], Game.Find("crateCage0"));
            Assert.Equal(new Vector3(24, 7, 0), Game.Find("floorLadder").transform.position);
            Assert.Equal(new Vector3(24, 14, 0), Game.Find("ladderHalf").transform.position);
            Assert.Equal(1, gc.totalRobots);
            Assert.Equal(1, gc.coins);
            Assert.Equal(1, gc.cratesToLock);
        }
    }
}
