// Scene "testLevel": a story or test level. The game controller, the level builder and its prefab
// templates (one a tile piece), the camera and its target, the HUD, the music, the win/lose and
// pause menus. Started on its own, it plays the part of the level select: it makes "levelData"
// and reads the prefs' "currentLevel" (default "b01l01") into levelData.tileData.
using UnityEngine;

public static partial class Scenes
{
    [Scene("testLevel")]
    public static void TestLevel()
    {
        // A levelData kept from the loader or the editor skips ReadLevel. Starting this scene
        // directly makes one and fills it from the prefs.
        if (GameObject.Find("levelData") == null) ReadLevel();

        GameObject cam = Obj("Main Camera", null, 44, 28, -100);
        cam.AddComponent<Camera>();
        Script<cameraTarget>("cameraTarget", cam);
        // The HUD camera, away from the level, shows the editor's test-play buttons at 10 pixels a
        // unit: retryButton1 at screen (112, 684), pauseButton1 at (912, 684).
        Camera hud = Obj("HUD_camera", null, -1000, 0, -10).AddComponent<Camera>();
        // 38.4 gives 10 pixels a unit, as in the editor. retryButton1 at local (-40, 30) maps to
        // screen (512-400, 384+300) = (112, 684).
        hud.orthographicSize = 38.4f;
        Script<inGameEditorMenu>("inGameEditorMenu", hud.gameObject).HUDcamera = hud;
        // These sit on the HUD camera at z 10, 20 units in front of it, and are solid 8 x 6 boxes
        // like the editor's buttons.
        Solid(Obj("retryButton1", hud.gameObject, -40, 30, 10), false, 8, 6);
        Solid(Obj("pauseButton1", hud.gameObject, 40, 30, 10), false, 8, 6);
        Script<microphone>("microphone");
        // cursorGroup gets a 1 x 1 trigger box rather than a solid one.
        Solid(Obj("cursorGroup"), true);
        GameObject indicators = Obj("colorIndicatorGroup");
        GameObject musicObject = Script<music>("music").gameObject;

        touchInput input = Script<touchInput>("touchInput");
        input.loadingText = Obj("loadingText");
        input.loadingPercentText = Text("loadingPercentText", input.loadingText);

        inGameTutorialMenu tutorial = Script<inGameTutorialMenu>("inGameTutorialMenu");
        tutorial.tutorialMenu = Obj("tutorialMenu", tutorial.gameObject);
        tutorial.tutorialTextObject = Obj("tutorialTextObject", tutorial.gameObject);
        tutorial.tutorialText = Text("tutorialText", tutorial.tutorialTextObject);
        tutorial.flarePrefab = Prefab("flare");
        tutorial.arrowPrefab = Prefab("arrow");

        gc game = Script<gc>("gameController");
        game.inGameTutorialMenu = tutorial.gameObject;
        game.touchInput = input.gameObject;
        game.robotGroup = Obj("robotGroup");
        game.musicObject = musicObject;
        game.colorIndicatorGroup = indicators;
        // The game controller shares touchInput's loading text objects rather than getting its
        // own. Hiding game.loadingText below hides the one touchInput holds as well.
        game.loadingText = input.loadingText;
        game.loadingPercentText = input.loadingPercentText;
        game.lockedTextGroup = Obj("lockedTextGroup");
        game.lockedText = Text("lockedText", game.lockedTextGroup);
        winLoseMenu endMenu = Script<winLoseMenu>("winLoseMenu");
        endMenu.gc = game;
        endMenu.winMenu = Obj("winMenu", endMenu.gameObject);
        endMenu.loseMenu = Obj("loseMenu", endMenu.gameObject);
        // The three win entries are children of winMenu and the two lose entries children of
        // loseMenu, each a text object with its caption.
        endMenu.nextLevelObject = Text("nextLevel", endMenu.winMenu, "NEXT LEVEL").gameObject;
        endMenu.replayObject = Text("replay", endMenu.winMenu, "REPLAY").gameObject;
        endMenu.levelMenuObject = Text("levelMenu", endMenu.winMenu, "LEVEL MENU").gameObject;
        endMenu.retryObject = Text("retry", endMenu.loseMenu, "RETRY").gameObject;
        endMenu.loseLevelMenuObject = Text("loseLevelMenu", endMenu.loseMenu, "LEVEL MENU").gameObject;
        Blanks(endMenu);
        game.winLoseMenu = endMenu.gameObject;
        // loadingMessage and playbackMessage are not assigned in this set-up, so they depend on
        // this Blanks call having filled them before they are switched off below.
        Blanks(game);
        game.loadingText.SetActiveRecursively(false);
        game.loadingMessage.active = false;
        game.playbackMessage.active = false;

        inGameMenu pause = Script<inGameMenu>("inGameMenu");
        pause.touchInputScript = input;
        pause.gc = game;
        Blanks(pause);
        // The pause menu starts hidden. touchInput holds it so it can show it.
        pause.gameObject.SetActiveRecursively(false);
        input.gc = game;
        input.inGameMenu = pause.gameObject;

        levelManager builder = Script<levelManager>("levelManager");
        // The player template has a rigidbody, a solid 2 x 5 box and a playerMoveDistance of 10.
        // Its other empty references are left to Blanks.
        builder.playerObject = Prefab("player", g =>
        {
            g.AddComponent<Rigidbody>();
            Solid(g, false, 2, 5);
            playerController p = g.AddComponent<playerController>();
            p.playerMoveDistance = 10;
            Blanks(p);
        });
        // Each robot template carries a template of its own for its explosion, built with a filled
        // robotExplosion script.
        builder.robotObject = Prefab("robot", g => { g.AddComponent<robotController>().robotExplosion = Prefab("robotExplosion", e => Blanks(e.AddComponent<robotExplosion>())); g.AddComponent<Rigidbody>(); Solid(g, false, 2, 5); });
        builder.crateObject = Prefab("crateGroup", g => { Blanks(g.AddComponent<crate>()); Solid(g, true, 2, 2); });
        builder.crateCageObject = Prefab("crateCage", g => { Blanks(g.AddComponent<crateArms>()); Solid(g, true, 2, 2); });
        // Blanks returns the computer script, so the timer icon template is set on it after its
        // blanks are filled.
        builder.computerObject = Prefab("computer", g => { Blanks(g.AddComponent<computer>()).timerIcon = TimerIcon(); Solid(g, true, 2, 5); });
        builder.colorIndicatorObject = Prefab("colorIndicator", g => g.AddComponent<colorIndicator>());
        builder.tubeObject = Prefab("tube", g => g.AddComponent<tubeBeam>());
        builder.tubeBottomObject = Prefab("tubeBottom", g => g.AddComponent<tubeBeam>());
        builder.tubeTopObject = Prefab("tubeTop", g => g.AddComponent<tubeBeam>());
        builder.poleHalfObject = Prefab("poleHalf", g => { g.AddComponent<poleController>(); Solid(g); });
        builder.poleMidwayObject = Prefab("poleMidway", g => g.AddComponent<poleController>());
        builder.poleBottomObject = Prefab("poleBottom", g => g.AddComponent<poleController>());
        // Pieces the player meets by contact: solid, or triggers for what it passes through.
        foreach (string name in new[] { "floor", "ladderHalf", "floorPole", "floorTube", "tubeBaseUpper", "sideLeft", "sideRight" })
            Set(builder, name, Prefab(name, g => Solid(g)));
        foreach (string name in new[] { "hiding", "transporter", "cradle" })
            Set(builder, name, Prefab(name, g => Solid(g, true)));
        // These templates get no collider.
        foreach (string name in new[] { "ladder", "poleGap", "poleGapTop", "tubeBase", "floorTrigger", "floorDoor", "floorCrusher", "floorTreadmill" })
            Set(builder, name, Prefab(name));
        Devices(builder);
    }

    /// <summary>The devices' pieces with their scripts: those that block are solid, the others
    /// triggers; the tool station holds the hammer and the magnet; a gap has its beam.</summary>
    static void Devices(levelManager builder)
    {
        builder.wallObject = Prefab("wall", g => { g.AddComponent<wall>(); Solid(g); });
        builder.doorObject = Prefab("door", g => { g.AddComponent<door>(); Solid(g); });
        builder.crusherObject = Prefab("crusher", g => { g.AddComponent<crusher>(); Solid(g); });
        builder.coinObject = Prefab("coin", g => { g.AddComponent<coin>(); Solid(g, true); });
        builder.triggerObject = Prefab("trigger", g => { Blanks(g.AddComponent<trigger>()); Solid(g, true); });
        builder.zapperObject = Prefab("zapper", g => { Blanks(g.AddComponent<zapper>()); Solid(g, true); });
        builder.treadmillObject = Prefab("treadmill", g => { Blanks(g.AddComponent<movingFloor>()); Solid(g, true); });
        builder.meteorObject = Prefab("meteor", g => { Blanks(g.AddComponent<meteor>()); Solid(g); });
        // The gap's beam is a child with a trigger box. Blanks returns the gapBeam, and the beam
        // object it holds then starts switched off.
        builder.gapObject = Prefab("gap", g => { gapBeam beam = Script<gapBeam>("gapBeam", g); Solid(beam.gameObject, true); Blanks(beam).beam.active = false; });
        builder.powerUpObject = Prefab("powerUp", g =>
        {
            Blanks(g.AddComponent<powerUp>());
            Solid(g, true);
            hammer h = Blanks(Script<hammer>("hammer", g));
            magnet m = Blanks(Script<magnet>("magnet", g));
            // The hammer's and the magnet's visible parts start off, and their trigger boxes start
            // disabled, until the power-up turns them on.
            foreach (GameObject part in new[] { h.hi, h.hammerBase, m.ki, m.magnetBase }) part.active = false;
            Solid(h.gameObject, true).collider.enabled = false;
            Solid(m.gameObject, true).collider.enabled = false;
        });
    }

    /// <summary>A computer's timer icon (timerGroup): its screen material is a colour indicator.</summary>
    static GameObject TimerIcon()
    {
        // groupColor is set before Blanks, so Blanks keeps it, together with the material named
        // "colorIndicatorTimer" on its renderer.
        return Prefab("timerGroup", g =>
        {
            timerGroup t = g.AddComponent<timerGroup>();
            t.groupColor = Obj("groupColor", g);
            t.groupColor.renderer.material = new Material { name = "colorIndicatorTimer" };
            Blanks(t);
        });
    }

    /// <summary>
    /// A name with no matching public field makes GetField return null, and then SetValue throws.
    /// </summary>
    static void Set(levelManager builder, string name, GameObject prefab)
    {
        typeof(levelManager).GetField(name + "Object").SetValue(builder, prefab);
    }

    /// <summary>What the level select does before it loads a level: the level string of the
    /// prefs' "currentLevel" into levelData.tileData (23 x 9 cells, x outer, 5 ints a cell).</summary>
    static void ReadLevel()
    {
        Script<levelData>("levelData");
        // The level name is written back so later reads of "currentLevel" find the same name,
        // including the default.
        string level = PlayerPrefs.GetString("currentLevel", "b01l01");
        PlayerPrefs.SetString("currentLevel", level);
        levelData.currentLevel = level;
        string saved = PlayerPrefs.GetString(level, "");
        // The saved string is read only when it splits into at least 23 × 9 × 5 = 1035
        // comma-separated parts. A missing or shorter string leaves tileData as it is.
        if (saved.Split(',').Length >= 23 * 9 * 5) levelData.ReadLevel(saved);
    }
}
