// Scene "loader": the level select, its twenty level tiles, the group and cutscene tiles, the
// star texts, the quit prompt, and the levelData object (kept across scenes once made).
using UnityEngine;

public static partial class Scenes
{
    [Scene("loader")]
    public static void Loader()
    {
        // A levelData made in an earlier scene is reused. A new one is made only when Find returns
        // none.
        GameObject data = GameObject.Find("levelData");
        levelData dataScript = data ? data.GetComponent<levelData>() : Script<levelData>("levelData");

        levelSelectionMenuGS menu = Script<levelSelectionMenuGS>("levelSelectionMenu");
        menu.levelDataScript = dataScript;
        menu.levelGroup = Obj("levelGroup");
        menu.levels1To10 = Obj("levels1To10", menu.levelGroup);
        menu.levels11To20 = Obj("levels11To20", menu.levelGroup);
        // The tiles are named level01 to level20, five a row, at local ((i-1)%5, -((i-1)/5)).
        // Tiles 1 to 10 go under levels1To10 and the rest under levels11To20. For example, level12
        // sits at (1, -2) in the second group.
        for (int i = 1; i <= 20; i++)
            Blanks(Script<levelSelectionTile>("level" + i.ToString("00"), i <= 10 ? menu.levels1To10 : menu.levels11To20, (i - 1) % 5, -((i - 1) / 5)));
        // The previous and next group tiles sit just outside the five-column row, at x -2 and x 6.
        menu.previousGroupTile = Script<levelSelectionTile>("previousGroupTile", null, -2, 0).gameObject;
        menu.nextGroupTile = Script<levelSelectionTile>("nextGroupTile", null, 6, 0).gameObject;
        menu.cutscenesGroup = Obj("cutscenesGroup");
        menu.startingCutsceneTile = Script<levelSelectionTile>("startingCutsceneTile", menu.cutscenesGroup, 1, 0).gameObject;
        menu.winningCutsceneTile = Script<levelSelectionTile>("winningCutsceneTile", menu.cutscenesGroup, 3, 0).gameObject;
        menu.winningVidLock = Obj("winningVidLock", menu.winningCutsceneTile);
        menu.starsNeededObject = Obj("starsNeededObject");
        menu.starsNeededText = Text("starsNeededText", menu.starsNeededObject);
        menu.loadingText = Obj("loadingText");
        menu.loadingPercentText = Text("loadingPercentText", menu.loadingText);

        // Blanks returns its script, so the quit menu is filled and kept in one step.
        quitMenu quit = Blanks(Script<quitMenu>("quitMenu"));
        menu.quitMenu = quit.gameObject;

        // Blanks runs after the explicit wiring so it fills only references left empty.
        Blanks(menu);
        // The cutscenes group, the loading text and the quit prompt start hidden. The level tiles
        // start shown.
        menu.cutscenesGroup.SetActiveRecursively(false);
        menu.loadingText.SetActiveRecursively(false);
        quit.gameObject.SetActiveRecursively(false);
    }
}
