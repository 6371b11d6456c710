/*
 * Checks the level editor scene end to end by tapping screen positions, then reading the static
 * grid levelData.tileData, editorController's flags and objects, player prefs and the printed
 * scene log. Each case starts from Editor(), which clears the static grid and the active flag
 * before it starts the scene, because these statics outlive a Game and would carry placed pieces
 * into the next case. A palette item is chosen with TileSelect and then a raw tap. A save runs
 * Menu, Save, the typed text and a SubmitName message, in that order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    // Screen positions of the editor scene (host/Scenes/Editor.cs).
    static string Cell(int x, int y) { return "tap " + (72 + 40 * x) + " " + (144 + 70 * y); }
    const string Play = "tap 912 44", Retry = "tap 112 684", BackToEditor = "tap 912 684";
    const string TileSelect = "tap 672 44", Delete = "tap 552 44", Menu = "tap 192 44", Save = "tap 512 524", Ladder = "tap 412 574";

    static Game Editor()
    {
        levelData.levelActive = false;
        Array.Clear(levelData.tileData, 0, levelData.tileData.Length);
        return new Game().Start("editor").Run("frames 2");
    }

    [Fact]
    public void TapsPlaceALadderStackFromThePalette()
    {
        using (Game g = Editor())
        {
            // Three taps up column 2 with the ladder item build a stack: layer 0 holds 2 in each
            // cell, and layer 2 reads -1, 0, 1 for rows 0, 1, 2. Choosing the item also closes the
            // palette and shows tile2 on the icon.
            g.Run(TileSelect, Ladder, Cell(2, 0), Cell(2, 1), Cell(2, 2), "frames 1");
            Assert.Equal("tile2", Game.Find("tileSelectIcon").renderer.material.mainTexture.name);
            Assert.False(Game.Find("editorSelectionMenu"));
            for (int y = 0; y < 3; y++) Assert.Equal(2, levelData.tileData[2, y, 0]);
            Assert.Equal(new[] { -1, 0, 1 }, new[] { levelData.tileData[2, 0, 2], levelData.tileData[2, 1, 2], levelData.tileData[2, 2, 2] });
        }
    }

    [Fact]
    public void DeleteModeErasesThePlayer()
    {
        using (Game g = Editor())
        {
            // With nothing chosen, a tap on an empty cell stores 501 and sets playerAdded. Delete
            // then clears the cell, the flag and the player object together.
            g.Run(Cell(5, 3), "frames 1");
            Assert.Equal(501, levelData.tileData[5, 3, 0]);
            Assert.True(editorController.playerAdded);
            g.Run(Delete, Cell(5, 3), "frames 1");
            Assert.Equal(0, levelData.tileData[5, 3, 0]);
            Assert.False(editorController.playerAdded);
            Assert.False(Game.Find("player"));
        }
    }

    [Fact]
    public void ARobotOnARobotTurnsItAndAPodOnAPodStepsItsColour()
    {
        using (Game g = Editor())
        {
            // Tapping the same item twice on one cell stores 601 and turns the piece's yaw to 270
            // degrees. A third tap makes the value -601, and another item tapped twice on (6,0)
            // leaves 11 in layer 4 of that cell.
            g.Run(TileSelect, "tap 812 574", Cell(4, 0), Cell(4, 0), "frames 1");
            Assert.Equal(601, levelData.tileData[4, 0, 0]);
            Assert.Equal(270f, editorController.tileObject[4, 0, 0].transform.eulerAngles.y, 2);
            g.Run(Cell(4, 0), TileSelect, "tap 312 474", Cell(6, 0), Cell(6, 0), "frames 1");
            Assert.Equal(-601, levelData.tileData[4, 0, 0]);
            Assert.Equal(11, levelData.tileData[6, 0, 4]);
        }
    }

    [Fact]
    public void APoleAddedUnderARobotLeavesThePoleSelected()
    {
        using (Game g = Editor())
        {
            // One item goes to (4,1), the 812 574 item onto that same cell, then the first item to
            // (4,0). Cell (4,1) ends as -603, and the last tap at (8,0) stores 3, so the first
            // item is still the one selected.
            g.Run(TileSelect, "tap 512 574", Cell(4, 1), TileSelect, "tap 812 574", Cell(4, 1), TileSelect, "tap 512 574", Cell(4, 0), Cell(8, 0), "frames 1");
            Assert.Equal(-603, levelData.tileData[4, 1, 0]);
            Assert.Equal(3, levelData.tileData[8, 0, 0]);
        }
    }

    [Fact]
    public void CopyPutsTheLevelAndTheSolutionOnTheClipboardAndAPastedSolutionIsImportedAfterASave()
    {
        using (Game g = Editor())
        {
            g.Run(Cell(1, 0), "send editorController CopyLevelData");
            Assert.Equal(Levels.Make(new[] { 1, 0, 501 }), TextEditor.clipboard);
            // After a level is named and saved, typing goes to the solution field, not the closed name field.
            g.Run(Menu, Save, "frames 2", "type Tower", "send nameLevel SubmitName", "frames 1");
            g.Run("send textField2 ShowField", "type r,u,", "frames 1", "send textField2 ImportNow", "send editorController CopySolutionData");
            Assert.Equal("r,u,", PlayerPrefs.GetString("solution"));
            Assert.Equal("r,u,", TextEditor.clipboard);
        }
    }

    [Fact]
    public void ASavedLevelComesBackWhenTheEditorReopens()
    {
        using (Game g = Editor())
        {
            // The first save from a fresh editor goes to slot 1: the name lands under
            // userLevelName001 and currentSaveSlot becomes 1.
            g.Run(TileSelect, Ladder, Cell(2, 0), Cell(2, 1), Menu, Save, "frames 2", "type Tower", "send nameLevel SubmitName", "frames 1");
            Assert.Equal("Tower", PlayerPrefs.GetString("userLevelName001"));
            Assert.Equal(1, PlayerPrefs.GetInt("currentSaveSlot"));
            // Clearing the grid before reopening makes the ladder read back afterwards come from
            // the saved prefs, not from leftover static data.
            Array.Clear(levelData.tileData, 0, levelData.tileData.Length);
            g.Run("scene editor", "frames 2");
            Assert.Equal(new[] { 2, -1, 2, 1 }, new[] { levelData.tileData[2, 0, 0], levelData.tileData[2, 0, 2], levelData.tileData[2, 1, 0], levelData.tileData[2, 1, 2] });
            Assert.Equal("Level: Tower     Tested: No", Game.Find("levelNameText").GetComponent<SpriteText>().Text);
        }
    }

    [Fact]
    public void AnEmptyNameIsNotSaved()
    {
        using (Game g = Editor())
        {
            g.Run(Menu, Save, "frames 2", "send nameLevel SubmitName", "frames 1");
            Assert.False(PlayerPrefs.HasKey("userLevelData001"));
            Assert.True(Game.Find("nameLevel"));
        }
    }

    [Fact]
    public void ALevelStringWithoutItsLastCommaLoadsAndWithoutAPlayerIsNotPlayed()
    {
        levelData.levelActive = false;
        using (Game g = new Game())
        {
            // Here rest holds 1030 values with no trailing comma, so with the five-value prefix
            // each stored string carries 1035 values.
            string rest = string.Concat(Enumerable.Repeat("0,", 1029)) + "0";
            PlayerPrefs.SetString("workLevel", "1,0,0,0,0," + rest);
            PlayerPrefs.SetString("userLevelData002", "2,0,2,0,0," + rest);
            g.Start("editor").Run("frames 2", Cell(1, 0));
            Assert.Equal(1, levelData.tileData[0, 0, 0]);
            // LoadSlot 2 replaces the grid with slot 2's string, which has no 501 piece, and
            // records slot 2. Play then loads no testLevel.
            g.Run("send editorTouchManager LoadSlot 2", "frames 2", Play, "frames 2");
            Assert.Equal(2, levelData.tileData[0, 0, 0]);
            Assert.Equal(2, PlayerPrefs.GetInt("currentSaveSlot"));
            Assert.DoesNotContain("scene loaded: testLevel", g.Printed);
        }
    }

    [Fact]
    public void TestPlayGoesToTheLevelAndBackToTheRedrawnEditor()
    {
        using (Game g = Editor())
        {
            g.Run(Play, "frames 2");
            Assert.True(Game.Find("editorController"));
            // Once a piece sits at (1,0), Play sets editorInUse and puts the player at world
            // (4,0,0): 4 units per column, with row 0 at height 0.
            g.Run(Cell(1, 0), Play, "frames 3");
            Assert.Equal("true", PlayerPrefs.GetString("editorInUse"));
            Assert.Equal(new Vector3(4, 0, 0), Game.Find("player").GetComponent<playerController>().transform.position);
            g.Run(Retry, "frames 3", BackToEditor, "frames 3");
            // The log must read editor, testLevel, testLevel again after Retry, then editor after
            // BackToEditor. Substring(14) drops the "scene loaded: " prefix.
            Assert.Equal(new[] { "editor", "testLevel", "testLevel", "editor" },
                g.Printed.Split('\n').Where(l => l.StartsWith("scene loaded: ")).Select(l => l.Substring(14).Trim()));
            Assert.Equal(501, levelData.tileData[1, 0, 0]);
            Assert.Equal(editorController.tileObject[1, 0, 0], Game.Find("player"));
            Assert.True(editorController.playerAdded);
        }
    }

    [Fact]
    public void WinningATestPlayMarksTheLevelTested()
    {
        using (Game g = Editor())
        {
            g.Run(Cell(1, 0), TileSelect, "tap 312 474", Cell(2, 0), TileSelect, "tap 412 474", Cell(3, 0), Play, "frames 3");
            Assert.Equal(1, gc.cratesToLock);
            g.Run("send gameController LockCrate", "wait 3", BackToEditor, "frames 3");
            Assert.Equal("Level: [unsaved]     Tested: Yes", Game.Find("levelNameText").GetComponent<SpriteText>().Text);
        }
    }
}
