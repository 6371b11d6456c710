// Scene "editor": the level editor. The camera shows the 23 x 9 grid (cell (x,y) at world (4x,7y))
// with 10 pixels a unit: cell (x,y) is at screen (72+40x, 144+70y). The mode buttons sit in a row
// below it at screen y 44 (moveButton x 72, menuButton 192, pickButton 312, editButton 432,
// deleteButton 552, tileSelectButton 672, playButton 912); the palette's icon for tile t at screen
// (212+100(t%7), 574-100(t/7)); the menu's saveButton at (512, 524).
using UnityEngine;

public static partial class Scenes
{
    // Filled in by the sign-up form's and the user-level menu's own files.
    static partial void NewUserForm(GameObject menu);
    static partial void UserLevelMenus(GameObject menu);

    /// <summary>
    /// Each button is a solid 8 x 6 box. A top-level button sits at z -5, between the camera at -10
    /// and the grid at 0, while a child button sits at its parent's depth.
    /// </summary>
    static GameObject Button(string name, GameObject parent, float x, float y)
    {
        return Solid(Obj(name, parent, x, y, parent ? 0 : -5), false, 8, 6);
    }

    /// <summary>
    /// This builds a template with a script of type T. When the template is built, Blanks fills
    /// that script's empty engine references.
    /// </summary>
    static GameObject Prefab<T>(string name) where T : Component
    {
        return Prefab(name, g => Blanks(g.AddComponent<T>()));
    }

    [Scene("editor")]
    public static void Editor()
    {
        // orthographicSize 38.4 gives a view 76.8 units tall, which is 10 pixels a unit on a
        // 768-pixel screen centred at (512, 384). World (0, -10) therefore maps to (512+10(0-44),
        // 384+10(-10-24)) = (72, 44), moveButton's spot.
        Obj("Main Camera", null, 44, 24, -10).AddComponent<Camera>().orthographicSize = 38.4f;

        editorController ed = Script<editorController>("editorController");
        ed.levelDataObject = Prefab<levelData>("levelData");
        ed.moveButton = Button("moveButton", null, 0, -10);
        ed.menuButton = Button("menuButton", null, 12, -10);
        ed.pickButton = Button("pickButton", null, 24, -10);
        ed.editButton = Button("editButton", null, 36, -10);
        ed.deleteButton = Button("deleteButton", null, 48, -10);
        ed.tileSelectButton = Button("tileSelectButton", null, 60, -10);
        // The icon is a child of tileSelectButton, so it follows that button's position.
        ed.tileSelectIcon = Obj("tileSelectIcon", ed.tileSelectButton);
        ed.playButton = Button("playButton", null, 84, -10);
        ed.levelNameText = Text("levelNameText", ed.gameObject);
        ed.editorTile = Prefab("editorTile");
        ed.robotObject = Prefab<robotController>("robot");
        ed.computerObject = Prefab<computer>("computer");
        ed.crateCageObject = Prefab<crateArms>("crateCage");
        ed.colorIndicatorObject = Prefab<colorIndicator>("colorIndicator");
        ed.poleHalfObject = Prefab<poleController>("poleHalf");
        ed.floorPoleObject = Prefab<poleController>("floorPole");
        ed.poleMidwayObject = Prefab<poleController>("poleMidway");
        ed.poleBottomObject = Prefab<poleController>("poleBottom");
        ed.poleGapObject = Prefab<poleController>("poleGap");
        ed.poleGapTopObject = Prefab<poleController>("poleGapTop");
        ed.tubeObject = Prefab<tubeBeam>("tube");
        ed.tubeBottomObject = Prefab<tubeBeam>("tubeBottom");
        ed.tubeTopObject = Prefab<tubeBeam>("tubeTop");
        ed.meteorObject = Prefab("meteor", g => Blanks(Solid(g).AddComponent<meteor>()));
        // The pieces the editor sends their state to (colour, flicker, on/off, open/closed, screen).
        ed.crateObject = Prefab<crate>("crateGroup");
        ed.triggerObject = Prefab<trigger>("trigger");
        ed.zapperObject = Prefab<zapper>("zapper");
        ed.doorObject = Prefab<door>("door");
        ed.crusherObject = Prefab<crusher>("crusher");
        ed.powerUpObject = Prefab<powerUp>("powerUp");
        ed.treadmillObject = Prefab<movingFloor>("treadmill");
        // This must come after the explicit templates above: it fills only the GameObject fields
        // ending in "Object" that are still null, and names each template by dropping those six
        // letters. A field floorObject would get a template "floor".
        foreach (System.Reflection.FieldInfo f in typeof(editorController).GetFields())
            if (f.Name.EndsWith("Object") && f.FieldType == typeof(GameObject) && f.GetValue(ed) == null)
                f.SetValue(ed, Prefab(f.Name.Substring(0, f.Name.Length - 6)));

        // The palette's centre at world (44, 28) is screen (512, 424). z -6 puts it in front of
        // the buttons.
        editorSelectionMenu palette = Script<editorSelectionMenu>("editorSelectionMenu", null, 44, 28, -6);
        palette.editorScript = ed;
        // Tiles 1 to 27 are laid out seven a row, with no tile 0. Tile 1 sits at local (-20, 15),
        // which is world (24, 43) and screen (312, 574). Tile 7 starts the next row 100 pixels
        // lower. Each icon's material gets a texture named after its tile.
        for (int t = 1; t < 28; t++)
            Solid(Obj("tile" + t, palette.gameObject, -30 + 10 * (t % 7), 15 - 10 * (t / 7)), false, 8, 8)
                .renderer.material.mainTexture = new Texture2D { name = "tile" + t };
        ed.selectionMenuScript = palette;

        editorTouchManager touch = Script<editorTouchManager>("editorTouchManager");
        touch.editorScript = ed;
        touch.selectionMenuScript = palette;
        // The menu shares the palette's centre. saveButton at local (0, 10) is world (44, 38),
        // which is screen (512, 524).
        touch.editorMenu = Obj("editorMenu", null, 44, 28, -6);
        Button("saveButton", touch.editorMenu, 0, 10);

        nameLevel naming = Script<nameLevel>("nameLevel", null, 44, 40, -7);
        naming.nameLevelField = Script<UITextField>("nameLevelField", naming.gameObject);
        // One UITextField fills both references, so the text typed and the text read are the same
        // object.
        naming.nameLevelText = naming.nameLevelField;
        naming.nameLevelDisplayedText = Text("nameLevelDisplayedText", naming.gameObject);
        naming.editorTouchManager = touch.gameObject;
        touch.nameLevelScript = naming;

        limitText limit = Script<limitText>("limitText", touch.editorMenu);
        limit.levelNameTextField = Script<UITextField>("levelNameTextField", limit.gameObject);
        limit.levelNameText = limit.levelNameTextField;
        limit.myLevelNameText = Text("myLevelNameText", limit.gameObject);

        Blanks(Script<textField2>("textField2"));
        ed.editMenu1 = Obj("editMenu1", ed.gameObject);
        ed.editMenu2 = Obj("editMenu2", ed.gameObject);
        ed.loadingMessage = Obj("loadingMessage", ed.gameObject);

        // Everything is wired first and only then switched off, so the scripts already hold their
        // references to objects that start hidden.
        palette.gameObject.SetActiveRecursively(false);
        naming.gameObject.SetActiveRecursively(false);
        limit.gameObject.SetActiveRecursively(false);
        // active = false switches off only the menu object itself and leaves its children's own
        // flags as they are, unlike the SetActiveRecursively calls above.
        touch.editorMenu.active = false;
        // These run after the menu is hidden, and they add their parts under it.
        NewUserForm(touch.editorMenu);
        UserLevelMenus(touch.editorMenu);
    }
}
