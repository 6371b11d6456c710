/*
 * Runs a grid level editor: a maxX by maxY grid of cells (23 by 9 as initialised), each described
 * by five integers in the static levelData.tileData array and shown by up to fifteen GameObjects
 * per cell in the static tileObject array. AddObject is the single entry for placing a tile; it
 * branches on currentTile, clears the cell, instantiates prefabs and calls the stack, edge and
 * colour helpers, which also repair neighbouring cells. BuildLevel replays AddObject over stored
 * data with rebuildingLevel set, so loading keeps saved values. Levels travel as comma-separated
 * text through PlayerPrefs and the clipboard, and SetupGrid must run before any build because it
 * creates tileObject.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class editorController : MonoBehaviour
{
	/// <summary>
	/// Receives UpdateTileIcon in Start, and HideMenu when ChangeEditorMode leaves pick mode while
	/// the menu is open.
	/// </summary>
	public editorSelectionMenu selectionMenuScript;
	
	/// <summary>
	/// Toolbar buttons lit through their material's _Emission colour: ChangeEditorMode sets 0.5 on
	/// the button of the current mode and 0.125 on the rest. playButton follows playerAdded instead
	/// of the mode: it is lit when a player is placed and dimmed by each path that removes or
	/// replaces the player.
	/// </summary>
	public GameObject moveButton;
	public GameObject menuButton;
	public GameObject pickButton;
	public GameObject editButton;
	public GameObject deleteButton;
	public GameObject playButton;
	public GameObject tileSelectButton;

	/// <summary>
	/// Lit and dimmed together with tileSelectButton, so add mode shows both bright and every other
	/// mode shows both dim.
	/// </summary>
	public GameObject tileSelectIcon;
	
	/// <summary>
	/// Placeholder prefab for an empty cell, put in slot 0 by SetupGrid, by the eraser in AddObject
	/// and by LoadLevelData before it rebuilds.
	/// </summary>
	public GameObject editorTile;
	/// <summary>
	/// ChangeEditorMode hides both edit menus by scaling them to zero once the mode is no longer
	/// edit and editActive is set.
	/// </summary>
	public GameObject editMenu1;
	public GameObject editMenu2;
	
	/// <summary>
	/// Activated by LoadLevelData before its rebuild; BuildLevel deactivates it when it finishes,
	/// and LoadLevelData deactivates it itself when the level key is missing.
	/// </summary>
	public GameObject loadingMessage;
	
	//Active objects
	public GameObject playerObject;
	/// <summary>
	/// Piece prefabs. The builders put each into a fixed slot of tileObject: 0 for the placeholder
	/// or a player, robot or coin, 1 for the floor variant, 2 for the main piece, 3 and 4 for tube
	/// bases or a crate cage, 5 for a colour indicator, 6 for a crate, 11 and 12 for the left and
	/// right edges and 14 for the wall collider.
	/// </summary>
	public GameObject robotObject;
	public GameObject floorObject;
	public GameObject gapObject;
	public GameObject ladderObject;
	public GameObject ladderHalfObject;
	public GameObject poleHalfObject;
	public GameObject floorPoleObject;
	public GameObject poleMidwayObject;
	public GameObject poleBottomObject;
	public GameObject poleGapObject;
	public GameObject poleGapTopObject;
	public GameObject tubeObject;
	public GameObject tubeBottomObject;
	public GameObject tubeTopObject;
	public GameObject crateObject;
	public GameObject computerObject;
	public GameObject floorTubeObject;
	public GameObject tubeBaseObject;
	public GameObject tubeBaseUpperObject;
	public GameObject wallColliderObject;
	public GameObject floorColliderObject;
	public GameObject sideLeftObject;
	public GameObject sideRightObject;
	/// <summary>
	/// Instantiated by AddColorIndicator into slot 5, 0.3 units above the cell, and given the
	/// stack's colour through its colorIndicator component.
	/// </summary>
	public GameObject colorIndicatorObject;
	public GameObject crateCageObject;
	
	public GameObject wallObject;
	public GameObject coinObject;
	public GameObject triggerObject;
	public GameObject floorTriggerObject;
	public GameObject hidingObject;
	public GameObject zapperObject;
	public GameObject doorObject;
	public GameObject floorDoorObject;
	public GameObject crusherObject;
	public GameObject floorCrusherObject;
	/// <summary>
	/// Placed 2.5 units above the cell with no floor beneath it; AddEdges treats a meteor neighbour
	/// like an empty one.
	/// </summary>
	public GameObject meteorObject;
	
	public GameObject treadmillObject;
	public GameObject floorTreadmillObject;
	public GameObject cradleObject;
	public GameObject transporterObject;
	
	/// <summary>
	/// One prefab serves all seven power-up codes; AddObject picks its face with SelectScreen.
	/// </summary>
	public GameObject powerUpObject;
	
	public GameObject particleManager;
	
	/// <summary>
	/// Tile code the next AddObject call places, using the private codes below, where 0 erases.
	/// BuildLevel and ReplaceExtraItem overwrite it for the duration of their AddObject calls and
	/// then restore it, and UpdateTile reads it to choose the stack builder.
	/// </summary>
	public int currentTile;
	public int previousTile;
	
    /// <summary>
    /// Static flags. selectionActive and editActive record whether the pick and edit menus are
    /// open, so ChangeEditorMode hides only what is shown. playerAdded records whether the grid
    /// holds a player; every branch that removes one clears it and dims playButton, and the player
    /// branch uses it to remove the old player before placing a new one.
    /// </summary>
    [System.NonSerialized]
    public static bool selectionActive;
    [System.NonSerialized]
    public static bool editActive;
    [System.NonSerialized]
    public static bool playerAdded;
	
	/// <summary>
	/// Mode numbers compared by ChangeEditorMode. modeMenu has no initialiser, so it is 0 and
	/// differs from the others. modeLoad and modeSave have no branch there, so switching to them
	/// leaves the button highlights as they were while still closing the edit and pick menus.
	/// </summary>
	[System.NonSerialized]
    public static int currentEditMode = 1;
	[System.NonSerialized]
	public static int modeAdd = 1;
	[System.NonSerialized]
	public static int modeEdit =2;
	[System.NonSerialized]
	public static int modeDelete =3;
	
	[System.NonSerialized]
	public static int modeMove =4;
	[System.NonSerialized]
	public static int modePick = 5;
	[System.NonSerialized]
	public static int modeMenu;
	[System.NonSerialized]
	public static int modeLoad = 6;
	[System.NonSerialized]
	public static int modeSave = 7;
	
	/// <summary>
	/// Grid width and height in cells, used by every loop, by SetupGrid and by the save format.
	/// Saved text holds maxX * maxY * 5 values read back in the same order, so changing either size
	/// makes older strings land in the wrong cells.
	/// </summary>
	[System.NonSerialized]
	public static int maxX = 23;
	[System.NonSerialized]
	public static int maxY = 9;
    [System.NonSerialized]
    public static GameObject[,,] tileObject;

	/// <summary>
	/// Tile codes stored in tileData[x, y, 0]. A player, robot or coin standing on another tile is
	/// packed as item * 100 + base, and a robot's sign gives its facing: 501 is a player on floor,
	/// 601 a robot facing right on floor and -601 the same robot facing left. Code 0 marks an empty
	/// cell and is also the eraser in AddObject.
	/// </summary>
	private int unused = 0;
	private int floor = 1;
	private int ladder = 2;
	private int pole = 3;
	private int tube = 4;
	private int player = 5;
	private int robot = 6;
	private int computer = 7;
	private int crate = 8;
	private int crateCage = 9;
	private int wall = 10;
	private int coin = 11;
	private int hiding = 12;
	private int trigger = 13;
	private int zapper = 14;
	private int door = 15;
	private int crusher = 16;
	private int meteor = 17;
	private int treadmill = 18;
	private int cradle = 19;
	private int transporter = 20;
	
	/// <summary>
	/// Power-up codes 21 to 27. All share one prefab and one AddObject branch, which stores 0 or 10
	/// in slot 2 depending on the code.
	/// </summary>
	private int armCrate = 21;
	private int hammer = 22;
	private int scaredRobots = 23;
	private int sleepingRobots = 24;
	private int magnet = 25;
	private int decoy = 26;
	private int robotToCrate = 27;
	
	/// <summary>
	/// Position of a piece in a vertical ladder, pole or tube stack, kept in tileData[x, y, 2]. y
	/// grows upward, since cells sit at height 7 * y, so a bottom piece links only to the cell
	/// above, a top piece only to the cell below, a midway piece to both and a single piece to
	/// neither.
	/// </summary>
	private const int ladderBottom = -1;
	private const int ladderMidway = 0;
	private const int ladderTop = 1;
	private const int ladderSingle = 2;
	
	[System.NonSerialized]
	public static int timerMax = 120;
	
	/// <summary>
	/// Set by BuildLevel and ReplaceExtraItem just before AddObject to steer the robot rebuild
	/// path: 0 takes the rotation from slot 3, 1 faces right and stores a positive code, -1 faces
	/// left and stores a negative code.
	/// </summary>
	private int robotDirection = 0;
	
	/// <summary>
	/// True only inside BuildLevel. While set, AddObject rebuilds ladders, poles and tubes straight
	/// from their stored position without touching neighbours, and keeps the stored colour and
	/// state slots instead of writing defaults.
	/// </summary>
	private bool rebuildingLevel = false;

	/// <summary>
	/// Prefab for the persistent data object, instantiated by Awake only when no object named
	/// levelData is in the scene.
	/// </summary>
	public GameObject levelDataObject;
	public GameObject levelData;
	public levelData levelDataScript;
	
	public GameObject parseDatabase;
	
	/// <summary>
	/// -1 in currentSaveSlot means the level has no save slot. Start turns the slot number into
	/// PlayerPrefs keys with three-digit zero padding.
	/// </summary>
	public string currentLevelName;
	public int currentSaveSlot;
	
	/// <summary>
	/// Rewritten by UpdateLevelTested with the level name and whether it has been tested.
	/// </summary>
	public SpriteText levelNameText;
	
	public UITextField newLevelNameField;

    public UIManager EZGuiManager;
	
	/// <summary>
	/// Awake runs before Start, so the data object exists before Start reads or builds any level.
	/// </summary>
	public virtual void Awake ()
	{
	 	// find & set up the persistant gamedata object
		levelData = GameObject.Find("levelData");
		// Instantiating only when Find returns null keeps one copy, and the new object is named so
		// a later GameObject.Find by that name returns it.
		if (levelData == null)
		{
			levelData = (GameObject)Instantiate(levelDataObject);
			levelData.name = "levelData";
		}
		// The component is looked up by its type name as a string and cast. Tile data in this
		// class is read through the static global::levelData.tileData, not through this reference.
		levelDataScript = (levelData)levelData.GetComponent("levelData");
		
	}
	
	/// <summary>
	/// Puts the editor in add mode with the player tile chosen, builds the empty grid, then fills
	/// it either from the tileData already held in memory or from saved text. The text path prefers
	/// the saved slot and falls back to the working copy in workLevel, and whatever is loaded is
	/// written back as the working copy.
	/// </summary>
	public virtual void Start ()
	{
		// No player is counted at first; BuildLevel sets playerAdded again when the loaded data
		// contains one, because the player branch of AddObject sets it.
		currentEditMode = modeAdd;
		currentTile = player;
		playerAdded = false;
		ChangeEditorMode();
		// The Play button starts dim to match playerAdded being false.
		playButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
		selectionMenuScript.UpdateTileIcon(currentTile);

		// SetupGrid must come before either load path, because BuildLevel and AddObject read and
		// write tileObject, which SetupGrid allocates.
		SetupGrid();
		
		// When levelData.levelActive is true the static tileData already holds a level, so it is
		// rebuilt directly and no text is parsed.
		if (global::levelData.levelActive == true)
		{
			// Both paths read name and slot from PlayerPrefs, with [unsaved] and -1 when the keys
			// are missing.
			currentLevelName = PlayerPrefs.GetString("currentLevelName","[unsaved]");
			currentSaveSlot = PlayerPrefs.GetInt("currentSaveSlot",-1);
			// UpdateLevelTested with -1 only redraws the label from the stored flag and does not
			// change it.
			UpdateLevelTested(-1);
			BuildLevel();
		}
		else
		{
			currentLevelName = PlayerPrefs.GetString("currentLevelName","[unsaved]");
			currentSaveSlot = PlayerPrefs.GetInt("currentSaveSlot",-1);
			
			// The text "-1" is the not-found sentinel for every PlayerPrefs string lookup here.
			string edData = "-1";
			if (currentSaveSlot != -1)
			{
				// The slot is zero-padded to three digits in both keys: slot 7 reads
				// userLevelData007, slot 42 reads userLevelData042 and slot 120 reads
				// userLevelData120.
				if (currentSaveSlot > 99)
				{
					edData = PlayerPrefs.GetString("userLevelData" + currentSaveSlot,"-1");
					currentLevelName = PlayerPrefs.GetString("userLevelName" + currentSaveSlot,"[unsaved]");
				}
				else if (currentSaveSlot > 9)
				{
					
					edData = PlayerPrefs.GetString("userLevelData0" + currentSaveSlot,"-1");
					currentLevelName = PlayerPrefs.GetString("userLevelName0" + currentSaveSlot,"[unsaved]");
				}
				else
				{
					edData = PlayerPrefs.GetString("userLevelData00" + currentSaveSlot,"-1");
					currentLevelName = PlayerPrefs.GetString("userLevelName00" + currentSaveSlot,"[unsaved]");
				}
			}
			
			// A missing slot entry, or no slot at all, falls back to the working copy under
			// workLevel and marks the level unsaved with slot -1.
			if (edData == "-1")
			{
				currentLevelName = "[unsaved]";
				currentSaveSlot = -1;
				edData = PlayerPrefs.GetString("workLevel","-1");
			}
			UpdateLevelTested(-1);
			
			// If neither source has data the grid stays empty and workLevel is not written.
			if (edData != "-1")
			{
				// The loaded text becomes the working copy, so the next Start without a slot finds
				// the same level.
				PlayerPrefs.SetString("workLevel",edData);
				
				// Parses maxX * maxY * 5 integers, 1035 for 23 by 9, x outer and y inner, five per
				// cell, the order SaveLevelData writes. nextComma scans to the next comma or the
				// end of the text, the span from cursor is parsed, and both step past the comma:
				// "1,0,2,-1,0," gives the first cell 1, 0, 2, -1 and 0.
				int cursor = 0;
				int nextComma = 0;
				for (int x = 0; x < maxX; x++)
				{
					for (int y = 0; y < maxY; y++)
					{
						for (int i = 0; i < 5; i++)
						{
							while (nextComma < edData.Length && edData.Substring(nextComma,1) != ",")
							{
								nextComma ++;
							}
							// A value that is not an integer, or text with too few values, makes
							// this parse throw and leaves the remaining cells unparsed.
							global::levelData.tileData[x,y,i] = int.Parse(edData.Substring(cursor,nextComma - cursor));
							nextComma ++;
							cursor = nextComma;
							
						}
					}
				}
				
				BuildLevel();
			}
		}
		

		// Both menus start closed, so the first ChangeEditorMode calls have nothing to hide.
		selectionActive = false;
		editActive = false;
		// currentTile is set to the player code again after any build.
		currentTile = player;
	}
	
	public virtual void Update ()
	{
	}
	
	/// <summary>
	/// Redraws the toolbar for currentEditMode, then closes any open menu that does not belong to
	/// the new mode.
	/// </summary>
	public virtual void ChangeEditorMode ()
	{
		// Each branch sets all seven highlights, so the previous mode's button is dimmed without
		// tracking which it was.
		int editMode = currentEditMode;
		if (editMode == modeMenu)
		{
			menuButton.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
			pickButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectIcon.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			moveButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			editButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			deleteButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
		}
		else if (editMode == modeAdd)
		{
			menuButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			pickButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectButton.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
			tileSelectIcon.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
			moveButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			editButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			deleteButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
		}
		else if (editMode == modeEdit)
		{
			menuButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			pickButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectIcon.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			moveButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			editButton.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
			deleteButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
		}
		else if (editMode == modeDelete)
		{
			menuButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			pickButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectIcon.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			moveButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			editButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			deleteButton.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
		}
		else if (editMode == modeMove)
		{
			menuButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			pickButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectIcon.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			moveButton.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
			editButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			deleteButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
		}
		else if (editMode == modePick)
		{
			menuButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			pickButton.renderer.material.SetColor("_Emission",new Color(.5f,.5f,.5f,0f));
			tileSelectButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			tileSelectIcon.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			moveButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			editButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			deleteButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
		}
		// Leaving edit mode collapses the edit menus and clears editActive; staying in edit mode
		// leaves them as they are.
		if (currentEditMode != modeEdit)
		{
			if (editActive == true)
			{
				editActive = false;
				editMenu1.transform.localScale = new Vector3(0f,0f,0f);
				editMenu2.transform.localScale = new Vector3(0f,0f,0f);
			}
		}
		// The tile selection menu belongs to pick mode and is hidden once any other mode is
		// chosen.
		if (currentEditMode != modePick)
		{
			if (selectionActive == true)
			{
				selectionActive = false;
				selectionMenuScript.HideMenu();
			}
		}
	}
	
	/// <summary>
	/// Allocates tileObject and fills slot 0 of every cell with a placeholder at (4 * x, 7 * y), so
	/// cells are 4 units wide and 7 tall with y growing upward. The other 14 slots start empty.
	/// </summary>
	public virtual void SetupGrid ()
	{
        tileObject = new GameObject[maxX, maxY, 15];
        GameObject tile = null;
        string tileName = null;
        for (int y = 0; y < maxY; y++)
        {
            for (int x = 0; x < maxX; x++)
            {
                tileObject[x, y, 0] = (GameObject)Instantiate(editorTile, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                tile = tileObject[x, y, 0];
                tileName = "editorTile";
                // Each coordinate is padded to two digits in the name, so cell (3, 5) becomes
                // editorTile0305 and (12, 8) becomes editorTile1208.
                if (x < 10)
                {
                    tileName += "0";
                }
                tileName += x;
                if (y < 10)
                {
                    tileName += "0";
                }
                tileName += y;
                tile.name = tileName;
            }
        }
	}
	
	/// <summary>
	/// Places the tile named by currentTile at cell (x, y): updates tileData and the piece slots,
	/// keeps playerAdded and the Play button in step, and repairs neighbouring stacks and edges.
	/// selectedTile is only used as a scratch reference to the object just created. Branches that
	/// replace the whole cell clear the player flag if needed, call PurgeTile, destroy the cell's
	/// slots, instantiate the new pieces and write the codes, and most then call AddEdges.
	/// </summary>
	public virtual void AddObject (GameObject selectedTile, int x, int y)
	{
		// Set by the ladder, pole and tube branches when the cell above (y + 1) or below (y - 1)
		// holds the same stack type.
		bool addEdgeAbove = false;
		bool addEdgeBelow = false;
		int newTile = currentTile;
		// The eraser destroys all fifteen slots, crate included. PurgeTile runs before the destroy
		// loop because it reads this cell's code to decide which neighbours to shorten.
		if (newTile == unused)  //Eraser
		{
			// A player is recorded either packed, where 501 / 100 gives 5, or as the bare code 5,
			// so both forms are tested. The same test opens each branch that replaces a cell.
			if (global::levelData.tileData[x,y,0]/100 == player || global::levelData.tileData[x,y,0] == player)
			{
				playerAdded = false;
				playButton.renderer.material.SetColor("_Emission",new Color(.125f,.125f,.125f,0f));
			}
			int sc = 0;
			
			PurgeTile(x,y);
			for (; sc < 15; sc++)
			{
				Destroy(tileObject[x,y,sc]);
			}
			// The cell ends as SetupGrid leaves it, with slot 4 cleared so no crate is rebuilt
			// from it on load.
			tileObject[x,y,0] = (GameObject)Instantiate(editorTile,new Vector3(4 * x,7 * y,0),Quaternion.identity);
			global::levelData.tileData[x,y,0] = unused;
			global::levelData.tileData[x,y,4] = 0;
		}
		else
			{
                // baseTile strips a packed item and its sign: 1103 gives 3, and -601 gives |-601 -
                // (-6 * 100)| = 1. C# integer division truncates toward zero, which keeps negative
                // robot codes splitting correctly.
                int baseTile;
                if (newTile == player)
                {
                    baseTile = Mathf.Abs(global::levelData.tileData[x, y, 0] - (global::levelData.tileData[x, y, 0] / 100) * 100);
                    // A player, robot or coin is not placed on a door, wall or meteor; for those
                    // bases the call changes nothing.
                    if (baseTile != door && baseTile != wall && baseTile != meteor)
                    {
                        // Only one player may exist: the scan removes the slot-0 object of each
                        // cell holding a player and restores the tile beneath, bare 5 becoming
                        // floor and 501 becoming 1. The break leaves only the column loop, so the
                        // scan goes on with the next row.
                        if (playerAdded == true)
                        {
                            for (int row = 0; row < maxY; row++)
                            {
                                for (int col = 0; col < maxX; col++)
                                {
                                    if (Mathf.Floor(global::levelData.tileData[col, row, 0] / 100) == player || global::levelData.tileData[col, row, 0] == player)
                                    {
                                        Destroy(tileObject[col, row, 0]);
                                        if (global::levelData.tileData[col, row, 0] == player)
                                        {
                                            global::levelData.tileData[col, row, 0] = floor;
                                        }
                                        else
                                        {
                                            global::levelData.tileData[col, row, 0] = (int)(global::levelData.tileData[col, row, 0] - (Mathf.Floor(global::levelData.tileData[col, row, 0] / 100) * 100));
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        Destroy(tileObject[x, y, 0]);
                        playerAdded = true;
                        tileObject[x, y, 0] = (GameObject)Instantiate(playerObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                        selectedTile = tileObject[x, y, 0];
                        selectedTile.name = "player";
                        playButton.renderer.material.SetColor("_Emission", new Color(.5f, .5f, .5f, 0f));
                        // On an empty cell the player needs floor and a collider under it and is
                        // stored as 501. On an occupied cell the base is kept and 500 added: a
                        // ladder (2) becomes 502, and a coin on floor (1101) becomes 501, so the
                        // coin is replaced.
                        if (global::levelData.tileData[x, y, 0] == unused)
                        {
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = player * 100 + floor;
                            AddEdges(x, y);
                        }
                        else
                        {
                            global::levelData.tileData[x, y, 0] = (int)(500 + Mathf.Abs(global::levelData.tileData[x, y, 0] - Mathf.Floor(global::levelData.tileData[x, y, 0] / 100) * 100));
                        }
                    }
                }
                else
                    {
                        robotController robotScript;
                        // Robots have two paths: the rebuild path restores a robot exactly as
                        // saved, and the placement path adds, turns or replaces one.
                        if (newTile == robot)
                        {
                            print("Robot tile start:" + global::levelData.tileData[x, y, 0]);
                            // During BuildLevel the base tile has just been rebuilt, so only the
                            // robot model is added and the packed code restored from
                            // robotDirection: with base 1, direction -1 gives -(600 + 1) = -601
                            // and direction 1 gives 601. A robot stored as the bare code 6 comes
                            // through with direction 0.
                            if (rebuildingLevel == true)
                            {
                                print("REBUILDING ROBOT");
                                tileObject[x, y, 0] = (GameObject)Instantiate(robotObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                selectedTile = tileObject[x, y, 0];
                                selectedTile.name = "robot";
                                robotScript = (robotController)selectedTile.GetComponent("robotController");
                                int direction = robotDirection;
                                if (direction == 0)
                                {
                                    Vector3 rotation = selectedTile.transform.eulerAngles;
                                    // Slot 3 times -90 gives the y rotation, so 1 turns to -90 and
                                    // -1 to 90.
                                    rotation.y = -90 * global::levelData.tileData[x, y, 3];
                                    selectedTile.transform.eulerAngles = rotation;
                                }
                                else if (direction == -1)
                                {
                                    Vector3 rotation = selectedTile.transform.eulerAngles;
                                    rotation.y = 90;
                                    selectedTile.transform.eulerAngles = rotation;
                                    global::levelData.tileData[x, y, 0] = -(robot * 100 + global::levelData.tileData[x, y, 0]);
                                }
                                else if (direction == 1)
                                {
                                    Vector3 rotation = selectedTile.transform.eulerAngles;
                                    rotation.y = -90;
                                    selectedTile.transform.eulerAngles = rotation;
                                    global::levelData.tileData[x, y, 0] = robot * 100 + Mathf.Abs(global::levelData.tileData[x, y, 0]);
                                }
                            }
                            else
                            {
                                print("ADDING NEW ROBOT");
                                baseTile = Mathf.Abs(global::levelData.tileData[x, y, 0] - (global::levelData.tileData[x, y, 0] / 100) * 100);
                                // Same base rule as for the player. A new robot on an empty cell
                                // gets floor and starts as -601, facing left; on any other allowed
                                // tile it is packed facing left.
                                if (baseTile != door && baseTile != wall && baseTile != meteor)
                                {
                                    // A robot put on the player's cell replaces the player, so the
                                    // player flag and Play button are cleared.
                                    if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                                    {
                                        playerAdded = false;
                                        playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                                    }
                                    Destroy(tileObject[x, y, 0]);
                                    tileObject[x, y, 0] = (GameObject)Instantiate(robotObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                    selectedTile = tileObject[x, y, 0];
                                    selectedTile.name = "robot";
                                    robotScript = (robotController)selectedTile.GetComponent("robotController");
                                    if (global::levelData.tileData[x, y, 0] == unused)
                                    {
                                        Vector3 rotation = selectedTile.transform.eulerAngles;
                                        rotation.y = 90;
                                        selectedTile.transform.eulerAngles = rotation;
                                        tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                        selectedTile = tileObject[x, y, 1];
                                        selectedTile.name = "floor";
                                        Destroy(selectedTile.collider);
                                        tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                        selectedTile = tileObject[x, y, 14];
                                        selectedTile.name = "wallCollider";
                                        global::levelData.tileData[x, y, 0] = -(robot * 100 + floor);
                                        AddEdges(x, y);
                                    }
                                    else if (Mathf.Abs(Mathf.Floor(global::levelData.tileData[x, y, 0] / 100)) == robot)
                                    {
                                        // Placing a robot where one already stands turns it round
                                        // by negating the code: 601 becomes -601 and -601 becomes
                                        // 601.
                                        global::levelData.tileData[x, y, 0] = global::levelData.tileData[x, y, 0] * -1;
                                        //facing right is positive number
                                    }
                                    else
                                    {
                                        // Any other allowed base is packed facing left: a pole (3)
                                        // gives -603, and a coin on floor (1101) gives -601,
                                        // replacing the coin.
                                        global::levelData.tileData[x, y, 0] = (int)(-(robot * 100 + Mathf.Abs(global::levelData.tileData[x, y, 0] - Mathf.Floor(global::levelData.tileData[x, y, 0] / 100) * 100)));
                                        //facing left is negative number			
                                    }
                                    // The model's rotation is chosen from the sign just stored:
                                    // positive turns to -90, negative to 90.
                                    if (Mathf.Abs(Mathf.Floor(global::levelData.tileData[x, y, 0] / 100)) == robot)
                                    {
                                        if (global::levelData.tileData[x, y, 0] > 0)
                                        {
                                            Vector3 rotation = selectedTile.transform.eulerAngles;
                                            rotation.y = -90;
                                            selectedTile.transform.eulerAngles = rotation;
                                        }
                                        else
                                        {
                                            Vector3 rotation = selectedTile.transform.eulerAngles;
                                            rotation.y = 90;
                                            selectedTile.transform.eulerAngles = rotation;
                                        }
                                    }
                                    else
                                    {
                                        Vector3 rotation = selectedTile.transform.eulerAngles;
                                        rotation.y = -90 * global::levelData.tileData[x, y, 3];
                                        selectedTile.transform.eulerAngles = rotation;
                                    }
                                }
                            }
                            // Every occupied cell keeps a wall collider in slot 14. The robot path
                            // replaces it after the base work above.
                            Destroy(tileObject[x, y, 14]);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                        }
                        else if (newTile == floor)
                        {
                            // The destroy loop removes a player object in slot 0, so a player
                            // standing here is first uncounted and Play dimmed.
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            // PurgeTile runs while the cell still holds its old code; if it was
                            // part of a ladder, pole or tube stack, the neighbours are shortened
                            // so they no longer link to this cell.
                            PurgeTile(x, y);
                            int sc = 0;
                            // Slot 6 is skipped, so a crate standing here survives the change of
                            // base tile, with its slot-4 value left as it was. Most cell-replacing
                            // branches share this loop.
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            // Only the separate wallCollider object in slot 14 keeps a collider in
                            // this cell.
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = floor;
                            // AddEdges gives this cell side pieces toward the grid border and
                            // empty neighbours, and removes the facing edge of occupied
                            // neighbours.
                            AddEdges(x, y);
                        }
                        else if (newTile == ladder)
                        {
                            // On rebuild the saved position in slot 2 is used as it stands and no
                            // neighbour is touched.
                            if (rebuildingLevel == true)
                            {
                                AddLadder(x, y);
                                AddEdges(x, y);
                            }
                            else
                            {
                                if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                                {
                                    playerAdded = false;
                                    playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                                }
                                PurgeTile(x, y);
                                int sc = 0;
                                for (; sc < 15; sc++)
                                {
                                    if (sc != 6)
                                    {
                                        Destroy(tileObject[x, y, sc]);
                                    }
                                }
                                // A neighbour counts only when its code equals the ladder code
                                // exactly, so a ladder carrying a player (502) does not join the
                                // stack.
                                if (y < maxY - 1)
                                {
                                    if (currentTile == global::levelData.tileData[x, y + 1, 0])
                                    {
                                        addEdgeAbove = true;
                                    }
                                }
                                if (y > 0)
                                {
                                    if (currentTile == global::levelData.tileData[x, y - 1, 0])
                                    {
                                        addEdgeBelow = true;
                                    }
                                }
                                // The flags map to the stack position: neither gives single, below
                                // only gives top, both give midway and above only gives bottom.
                                // Example: with a single ladder at (3, 2), a new ladder at (3, 3)
                                // finds a match below and becomes top.
                                if (addEdgeAbove == false && addEdgeBelow == false)
                                {
                                    global::levelData.tileData[x, y, 2] = ladderSingle;
                                }
                                if (addEdgeAbove == false)
                                {
                                    if (addEdgeBelow == true)
                                    {
                                        global::levelData.tileData[x, y, 2] = ladderTop;
                                    }
                                }
                                if (addEdgeAbove == true)
                                {
                                    if (addEdgeBelow == true)
                                    {
                                        global::levelData.tileData[x, y, 2] = ladderMidway;
                                    }
                                }
                                if (addEdgeAbove == true && addEdgeBelow == false)
                                {
                                    global::levelData.tileData[x, y, 2] = ladderBottom;
                                }
                                AddLadder(x, y);
                                AddEdges(x, y);
                                // The neighbour above is extended only when it ended its stack:
                                // its bottom piece becomes midway and a single becomes top. Its
                                // colour in slot 1 is copied onto the new cell.
                                if (addEdgeAbove == true)
                                {
                                    if (global::levelData.tileData[x, y + 1, 2] == ladderBottom)
                                    {
                                        global::levelData.tileData[x, y + 1, 2] = ladderMidway;
                                        AddLadder(x, y + 1);
                                        AddEdges(x, y + 1);
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y + 1, 1];
                                    }
                                    else if (global::levelData.tileData[x, y + 1, 2] == ladderSingle)
                                    {
                                        global::levelData.tileData[x, y + 1, 2] = ladderTop;
                                        AddLadder(x, y + 1);
                                        AddEdges(x, y + 1);
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y + 1, 1];
                                    }
                                }
                                // The neighbour below is extended the same way: top becomes midway
                                // and single becomes bottom. In the example, (3, 2) turns from
                                // single into the bottom piece, and its colour is copied onto (3,
                                // 3).
                                if (addEdgeBelow == true)
                                {
                                    if (global::levelData.tileData[x, y - 1, 2] == ladderTop)
                                    {
                                        global::levelData.tileData[x, y - 1, 2] = ladderMidway;
                                        AddLadder(x, y - 1);
                                        AddEdges(x, y - 1);
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y - 1, 1];
                                    }
                                    else if (global::levelData.tileData[x, y - 1, 2] == ladderSingle)
                                    {
                                        global::levelData.tileData[x, y - 1, 2] = ladderBottom;
                                        AddLadder(x, y - 1);
                                        AddEdges(x, y - 1);
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y - 1, 1];
                                    }
                                }
                            }
                        }
                        else if (newTile == pole)
                        {
                            // AddPole reads the saved position, and the indicator is drawn only
                            // when a colour other than -1 was saved.
                            if (rebuildingLevel == true)
                            {
                                AddPole(x, y);
                                AddEdges(x, y);
                                if (global::levelData.tileData[x, y, 1] > -1)
                                {
                                    AddColorIndicator(x, y);
                                }
                            }
                            else
                            {
                                // tileColor and tileDirection let a new piece join its stack's
                                // colour group and facing: taken from the cell above if it
                                // matches, else from below, else -1 for both, which
                                // AddColorIndicator treats as no colour.
                                int tileColor = 0;
                                int tileDirection = 0;
                                if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                                {
                                    playerAdded = false;
                                    playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                                }
                                PurgeTile(x, y);
                                int sc = 0;
                                for (; sc < 15; sc++)
                                {
                                    if (sc != 6)
                                    {
                                        Destroy(tileObject[x, y, sc]);
                                    }
                                }
                                // Unlike ladders, pole and tube neighbours are matched on the base
                                // code, so a pole carrying a coin (1103) or a robot still joins
                                // the stack.
                                if (y < maxY - 1)
                                {
                                    if (currentTile == Mathf.Abs(global::levelData.tileData[x, y + 1, 0] - (global::levelData.tileData[x, y + 1, 0] / 100) * 100))
                                    {
                                        addEdgeAbove = true;
                                    }
                                }
                                if (y > 0)
                                {
                                    if (currentTile == Mathf.Abs(global::levelData.tileData[x, y - 1, 0] - (global::levelData.tileData[x, y - 1, 0] / 100) * 100))
                                    {
                                        addEdgeBelow = true;
                                    }
                                }
                                if (addEdgeAbove == false && addEdgeBelow == false)
                                {
                                    global::levelData.tileData[x, y, 2] = ladderSingle;
                                }
                                if (addEdgeAbove == false)
                                {
                                    if (addEdgeBelow == true)
                                    {
                                        global::levelData.tileData[x, y, 2] = ladderTop;
                                    }
                                }
                                if (addEdgeAbove == true)
                                {
                                    if (addEdgeBelow == true)
                                    {
                                        global::levelData.tileData[x, y, 2] = ladderMidway;
                                    }
                                }
                                if (addEdgeAbove == true && addEdgeBelow == false)
                                {
                                    global::levelData.tileData[x, y, 2] = ladderBottom;
                                }
                                if (addEdgeAbove == true)
                                {
                                    tileColor = global::levelData.tileData[x, y + 1, 1];
                                    tileDirection = global::levelData.tileData[x, y + 1, 3];
                                }
                                else if (addEdgeBelow == true)
                                {
                                    tileColor = global::levelData.tileData[x, y - 1, 1];
                                    tileDirection = global::levelData.tileData[x, y - 1, 3];
                                }
                                else
                                {
                                    tileColor = -1;
                                    tileDirection = -1;
                                }
                                if (rebuildingLevel == false)
                                {
                                    global::levelData.tileData[x, y, 1] = tileColor;
                                    global::levelData.tileData[x, y, 3] = tileDirection;
                                }
                                AddPole(x, y);
                                AddEdges(x, y);
                                if (addEdgeAbove == true)
                                {
                                    print("tile above:" + global::levelData.tileData[x, y + 1, 2]);
                                    // A neighbour at the end of its stack is rebuilt in its new
                                    // position. AddPole rewrites slot 0 to the bare pole code, so
                                    // any packed item is read first and put back afterwards with
                                    // ReplaceExtraItem.
                                    if (global::levelData.tileData[x, y + 1, 2] == ladderBottom)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y + 1, 1] = tileColor;
                                            global::levelData.tileData[x, y + 1, 3] = tileDirection;
                                        }
                                        global::levelData.tileData[x, y + 1, 2] = ladderMidway;
                                        int extraItem = 0;
                                        // Only codes beyond 100 in magnitude carry an item.
                                        // Rounding the integer quotient keeps its sign: 1103
                                        // yields 11 for a coin and -603 yields -6 for a
                                        // left-facing robot.
                                        if (Mathf.Abs(global::levelData.tileData[x, y + 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y + 1, 0] / 100);
                                        }
                                        global::levelData.tileData[x, y + 1, 2] = ladderMidway;
                                        AddPole(x, y + 1);
                                        AddEdges(x, y + 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y + 1);
                                        }
                                    }
                                    else if (global::levelData.tileData[x, y + 1, 2] == ladderSingle)
                                    {
                                        global::levelData.tileData[x, y + 1, 1] = tileColor;
                                        global::levelData.tileData[x, y + 1, 3] = tileDirection;
                                        global::levelData.tileData[x, y + 1, 2] = ladderTop;
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y + 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y + 1, 0] / 100);
                                        }
                                        AddPole(x, y + 1);
                                        AddEdges(x, y + 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y + 1);
                                        }
                                    }
                                }
                                if (addEdgeBelow == true)
                                {
                                    if (global::levelData.tileData[x, y - 1, 2] == ladderTop)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y - 1, 1] = tileColor;
                                            global::levelData.tileData[x, y - 1, 3] = tileDirection;
                                        }
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y - 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y - 1, 0] / 100);
                                        }
                                        global::levelData.tileData[x, y - 1, 2] = ladderMidway;
                                        AddPole(x, y - 1);
                                        AddEdges(x, y - 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y - 1);
                                        }
                                    }
                                    else if (global::levelData.tileData[x, y - 1, 2] == ladderSingle)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y - 1, 1] = tileColor;
                                            global::levelData.tileData[x, y - 1, 3] = tileDirection;
                                        }
                                        global::levelData.tileData[x, y - 1, 2] = ladderBottom;
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y - 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y - 1, 0] / 100);
                                        }
                                        AddPole(x, y - 1);
                                        AddEdges(x, y - 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y - 1);
                                        }
                                    }
                                }
                                // Once the new piece has linked to a neighbour, UpdateDirection
                                // and UpdateGroup spread its facing and colour over the whole
                                // connected stack and refresh the colour indicator.
                                if (addEdgeAbove == true || addEdgeBelow == true)
                                {
                                    if (rebuildingLevel == false)
                                    {
                                        UpdateDirection(x, y);
                                        UpdateGroup(x, y);
                                    }
                                }
                            }
                        }
                        else if (newTile == tube)
                        {
                            // Tube rebuild works as for poles: the saved position decides the
                            // pieces, and a saved colour other than -1 draws the indicator.
                            if (rebuildingLevel == true)
                            {
                                AddTube(x, y);
                                AddEdges(x, y);
                                if (global::levelData.tileData[x, y, 1] > -1)
                                {
                                    AddColorIndicator(x, y);
                                }
                            }
                            else
                            {
                                // The tube branch follows the pole branch: neighbours matched on
                                // base code, colour and facing inherited, end neighbours extended
                                // with any packed item restored, then facing and colour spread
                                // over the stack.
                                int tileColor = -1;
                                int tileDirection = 0;
                                if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                                {
                                    playerAdded = false;
                                    playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                                }
                                PurgeTile(x, y);
                                int sc = 0;
                                for (; sc < 15; sc++)
                                {
                                    if (sc != 6)
                                    {
                                        Destroy(tileObject[x, y, sc]);
                                    }
                                }
                                if (y < maxY - 1)
                                {
                                    if (currentTile == Mathf.Abs(global::levelData.tileData[x, y + 1, 0] - (global::levelData.tileData[x, y + 1, 0] / 100) * 100))
                                    {
                                        addEdgeAbove = true;
                                    }
                                }
                                if (y > 0)
                                {
                                    if (currentTile == Mathf.Abs(global::levelData.tileData[x, y - 1, 0] - (global::levelData.tileData[x, y - 1, 0] / 100) * 100))
                                    {
                                        addEdgeBelow = true;
                                    }
                                }
                                if (addEdgeAbove == false && addEdgeBelow == false)
                                {
                                    global::levelData.tileData[x, y, 2] = ladderSingle;
                                }
                                if (addEdgeAbove == false)
                                {
                                    if (addEdgeBelow == true)
                                    {
                                        global::levelData.tileData[x, y, 2] = ladderTop;
                                    }
                                }
                                if (addEdgeAbove == true)
                                {
                                    if (addEdgeBelow == true)
                                    {
                                        global::levelData.tileData[x, y, 2] = ladderMidway;
                                    }
                                }
                                if (addEdgeAbove == true && addEdgeBelow == false)
                                {
                                    global::levelData.tileData[x, y, 2] = ladderBottom;
                                }
                                if (addEdgeAbove == true)
                                {
                                    tileColor = global::levelData.tileData[x, y + 1, 1];
                                    tileDirection = global::levelData.tileData[x, y + 1, 3];
                                }
                                else if (addEdgeBelow == true)
                                {
                                    tileColor = global::levelData.tileData[x, y - 1, 1];
                                    tileDirection = global::levelData.tileData[x, y - 1, 3];
                                }
                                else
                                {
                                    tileColor = -1;
                                    tileDirection = -1;
                                }
                                if (rebuildingLevel == false)
                                {
                                    global::levelData.tileData[x, y, 1] = tileColor;
                                    global::levelData.tileData[x, y, 3] = tileDirection;
                                }
                                AddTube(x, y);
                                AddEdges(x, y);
                                if (addEdgeAbove == true)
                                {
                                    if (global::levelData.tileData[x, y + 1, 2] == ladderBottom)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y + 1, 1] = tileColor;
                                            global::levelData.tileData[x, y + 1, 3] = tileDirection;
                                        }
                                        global::levelData.tileData[x, y + 1, 2] = ladderMidway;
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y + 1, 1];
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y + 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y + 1, 0] / 100);
                                        }
                                        AddTube(x, y + 1);
                                        AddEdges(x, y + 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y + 1);
                                        }
                                    }
                                    else if (global::levelData.tileData[x, y + 1, 2] == ladderSingle)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y + 1, 1] = tileColor;
                                            global::levelData.tileData[x, y + 1, 3] = tileDirection;
                                        }
                                        global::levelData.tileData[x, y + 1, 2] = ladderTop;
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y + 1, 1];
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y + 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y + 1, 0] / 100);
                                        }
                                        AddTube(x, y + 1);
                                        AddEdges(x, y + 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y + 1);
                                        }
                                    }
                                }
                                if (addEdgeBelow == true)
                                {
                                    if (global::levelData.tileData[x, y - 1, 2] == ladderTop)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y - 1, 1] = tileColor;
                                            global::levelData.tileData[x, y - 1, 3] = tileDirection;
                                        }
                                        global::levelData.tileData[x, y - 1, 2] = ladderMidway;
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y - 1, 1];
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y - 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y - 1, 0] / 100);
                                        }
                                        AddTube(x, y - 1);
                                        AddEdges(x, y - 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y - 1);
                                        }
                                    }
                                    else if (global::levelData.tileData[x, y - 1, 2] == ladderSingle)
                                    {
                                        if (rebuildingLevel == false)
                                        {
                                            global::levelData.tileData[x, y - 1, 1] = tileColor;
                                            global::levelData.tileData[x, y - 1, 3] = tileDirection;
                                        }
                                        global::levelData.tileData[x, y - 1, 2] = ladderBottom;
                                        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y - 1, 1];
                                        int extraItem = 0;
                                        if (Mathf.Abs(global::levelData.tileData[x, y - 1, 0]) > 100)
                                        {
                                            extraItem = (int)Mathf.Round(global::levelData.tileData[x, y - 1, 0] / 100);
                                        }
                                        AddTube(x, y - 1);
                                        AddEdges(x, y - 1);
                                        if (extraItem != unused)
                                        {
                                            ReplaceExtraItem(extraItem, x, y - 1);
                                        }
                                    }
                                }
                                tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                selectedTile = tileObject[x, y, 14];
                                selectedTile.name = "wallCollider";
                                global::levelData.tileData[x, y, 0] = tube;
                                // As for poles, facing and colour spread only when the new tube
                                // linked to a neighbour.
                                if (addEdgeAbove == true || addEdgeBelow == true)
                                {
                                    if (rebuildingLevel == false)
                                    {
                                        UpdateDirection(x, y);
                                        UpdateGroup(x, y);
                                    }
                                }
                            }
                        }
                        else if (newTile == crate)
                        {
                            // Placing a crate on a cell that already shows one cycles its colour
                            // instead of adding another; slot-4 values 10 to 19 divide to 1.
                            if (tileObject[x, y, 6] != null && global::levelData.tileData[x, y, 4] / 10 == 1)
                            {
                                print("UPDATE CRATE");
                                UpdateCrate(x, y);
                            }
                            else
                            {
                                print("ADD NEW CRATE");
                                // A crate needs ground: on an empty cell, or on a computer which
                                // it replaces, floor is laid first with all slots cleared. On any
                                // other tile the crate is added on top and the base is kept.
                                if (global::levelData.tileData[x, y, 0] == unused || global::levelData.tileData[x, y, 0] == computer)
                                {
                                    int sc = 0;
                                    for (; sc < 15; sc++)
                                    {
                                        Destroy(tileObject[x, y, sc]);
                                    }
                                    tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                    selectedTile = tileObject[x, y, 1];
                                    selectedTile.name = "floor";
                                    Destroy(selectedTile.collider);
                                    tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                    selectedTile = tileObject[x, y, 14];
                                    selectedTile.name = "wallCollider";
                                    global::levelData.tileData[x, y, 0] = floor;
                                    AddEdges(x, y);
                                }
                                // Slot 4 holds 10 plus the crate colour, so 10 is a crate of
                                // colour 0. The crate is offset to z = -3, and UpdateColor is
                                // broadcast to it and its children.
                                global::levelData.tileData[x, y, 4] = 10;
                                tileObject[x, y, 6] = (GameObject)Instantiate(crateObject, new Vector3(4 * x, 7 * y, -3), Quaternion.identity);
                                selectedTile = tileObject[x, y, 6];
                                selectedTile.name = "crate";
                                selectedTile.BroadcastMessage("UpdateColor", 0);
                            }
                        }
                        else if (newTile == computer)
                        {
                            // Like the eraser, this destroy loop also clears slot 6, so any crate
                            // is removed.
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                Destroy(tileObject[x, y, sc]);
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(computerObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "computer";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            // Slot 4 is cleared because the loop above removed any crate, so none
                            // comes back on rebuild.
                            global::levelData.tileData[x, y, 0] = computer;
                            global::levelData.tileData[x, y, 4] = 0;
                            // UpdateComputer advances the colour by one, so on rebuild the stored
                            // colour is first lowered: a saved 4 becomes 3 and UpdateComputer
                            // brings it back to 4 while refreshing the screen.
                            if (rebuildingLevel == true)
                            {
                                global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y, 1] - 1;
                                UpdateComputer(x, y);
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;
                                global::levelData.tileData[x, y, 2] = 0;		//1 = stopwatch on
                                global::levelData.tileData[x, y, 3] = 0;		//1 = smoke detector on
                            }
                            // Stopwatch and smoke flags in slots 2 and 3 decide whether those
                            // parts are hidden, for new and loaded computers alike.
                            if (global::levelData.tileData[x, y, 2] == 0)
                            {
                                tileObject[x, y, 2].SendMessage("HideStopwatch");
                            }
                            if (global::levelData.tileData[x, y, 3] == 0)
                            {
                                tileObject[x, y, 2].SendMessage("HideSmoke");
                            }
                            AddEdges(x, y);
                        }
                        else if (newTile == crateCage)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            int tileColor = 0;
                            int tileDirection = -1;
                            // A new cage starts with colour 0, slot 2 set to the floor code so
                            // AddCrateCage builds its floor form, and facing -1. On rebuild the
                            // stored values decide between the floor and tube-bottom forms.
                            if (rebuildingLevel == false)
                            {
                                global::levelData.tileData[x, y, 1] = tileColor;
                                global::levelData.tileData[x, y, 2] = floor;
                                global::levelData.tileData[x, y, 3] = tileDirection;
                            }
                            // AddCrateCage clears the slots again and writes the crateCage code
                            // into slot 0.
                            AddCrateCage(x, y);
                            AddEdges(x, y);
                        }
                        else if (newTile == wall)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(wallObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "wall";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            // A wall is stored as a bare code, and the player, robot and coin
                            // branches refuse a wall base, so nothing is packed onto it.
                            global::levelData.tileData[x, y, 0] = wall;
                            AddEdges(x, y);
                        }
                        else if (newTile == coin)
                        {
                            // A coin follows the player's base rule. On an empty cell, or one
                            // holding the bare coin code, it gets floor and is stored as 1101;
                            // otherwise 1100 is added to the base, so a pole (3) becomes 1103.
                            baseTile = Mathf.Abs(global::levelData.tileData[x, y, 0] - (global::levelData.tileData[x, y, 0] / 100) * 100);
                            if (baseTile != door && baseTile != wall && baseTile != meteor)
                            {
                                if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                                {
                                    playerAdded = false;
                                    playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                                }
                                Destroy(tileObject[x, y, 0]);
                                tileObject[x, y, 0] = (GameObject)Instantiate(coinObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                selectedTile = tileObject[x, y, 0];
                                selectedTile.name = "coin";
                                Destroy(selectedTile.collider);
                                if (global::levelData.tileData[x, y, 0] == unused || global::levelData.tileData[x, y, 0] == coin)
                                {
                                    tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                    selectedTile = tileObject[x, y, 1];
                                    selectedTile.name = "floor";
                                    Destroy(selectedTile.collider);
                                    tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                                    selectedTile = tileObject[x, y, 14];
                                    selectedTile.name = "wallCollider";
                                    global::levelData.tileData[x, y, 0] = coin * 100 + floor;
                                    AddEdges(x, y);
                                }
                                else
                                {
                                    global::levelData.tileData[x, y, 0] = coin * 100 + (int)(Mathf.Abs(global::levelData.tileData[x, y, 0] - Mathf.Floor(global::levelData.tileData[x, y, 0] / 100) * 100));
                                }
                            }
                        }
                        else if (newTile == trigger)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            // The floorTrigger piece keeps its collider, while the trigger piece
                            // loses its own.
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorTriggerObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floorTrigger";
                            tileObject[x, y, 2] = (GameObject)Instantiate(triggerObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "trigger";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = trigger;
                            // Empty rebuild branches keep the values loaded into slots 1 to 3;
                            // only new placements write the defaults.
                            if (rebuildingLevel == true)
                            {
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = -1;	//1 = on  -1 = off
                            }
                            // The flicker follows slot 3, so a loaded trigger shows its saved on
                            // or off state.
                            if (global::levelData.tileData[x, y, 3] == 1)
                            {
                                tileObject[x, y, 2].SendMessage("TurnOnFlicker");
                            }
                            else
                            {
                                tileObject[x, y, 2].SendMessage("TurnOffFlicker");
                            }
                            // Device tiles from trigger through cradle call AddColorIndicator for
                            // their own cell; their codes 13 to 19 put the indicator on that cell
                            // rather than searching down the column.
                            AddColorIndicator(x, y);
                            AddEdges(x, y);
                        }
                        else if (newTile == hiding)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(hidingObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "hiding";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = hiding;
                            AddEdges(x, y);
                        }
                        else if (newTile == zapper)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(zapperObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "zapper";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = zapper;
                            if (rebuildingLevel == true)
                            {
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = 1;	//1 = on  -1 = off
                            }
                            // Slot 3 of 1 sends TurnOn and any other value TurnOff, so a loaded
                            // zapper matches its saved state.
                            if (global::levelData.tileData[x, y, 3] == 1)
                            {
                                tileObject[x, y, 2].SendMessage("TurnOn");
                            }
                            else
                            {
                                tileObject[x, y, 2].SendMessage("TurnOff");
                            }
                            AddColorIndicator(x, y);
                            AddEdges(x, y);
                        }
                        else if (newTile == door)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorDoorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floorDoor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(doorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "door";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = door;
                            if (rebuildingLevel == true)
                            {
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = 1;	//1 = closed   -1 = open
                            }
                            // Slot 3 of 1 closes the door and any other value opens it, for new
                            // and loaded doors alike.
                            if (global::levelData.tileData[x, y, 3] == 1)
                            {
                                tileObject[x, y, 2].SendMessage("CloseDoor");
                            }
                            else
                            {
                                tileObject[x, y, 2].SendMessage("OpenDoor");
                            }
                            AddColorIndicator(x, y);
                            AddEdges(x, y);
                        }
                        else if (newTile == crusher)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorCrusherObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floorCrusher";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(crusherObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "crusher";
                            {
                                Vector3 rotation = selectedTile.transform.eulerAngles;
                                rotation.y = 180;
                                selectedTile.transform.eulerAngles = rotation;
                            }
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = crusher;
                            if (rebuildingLevel == true)
                            {
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = 1;
                            }
                            // Slot 3 of 1 sends CrushNowEditor and any other value StopCrusher.
                            if (global::levelData.tileData[x, y, 3] == 1)
                            {
                                tileObject[x, y, 2].SendMessage("CrushNowEditor");
                            }
                            else
                            {
                                tileObject[x, y, 2].SendMessage("StopCrusher");
                            }
                            AddColorIndicator(x, y);
                            AddEdges(x, y);
                        }
                        else if (newTile == meteor)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            // The meteor has no floor piece and no AddEdges call follows;
                            // neighbours treat a meteor cell as empty and keep their own edges
                            // toward it.
                            tileObject[x, y, 2] = (GameObject)Instantiate(meteorObject, new Vector3(4 * x, 2.5f + (7 * y), 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "meteor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = meteor;
                            if (rebuildingLevel == true)
                            {
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = 1;	//1 = right   -1 = left
                            }
                            // Slot 3 of 1 sends direction 1, any other value -1.
                            if (global::levelData.tileData[x, y, 3] == 1)
                            {
                                tileObject[x, y, 2].SendMessage("ChangeDirection", 1);
                            }
                            else
                            {
                                tileObject[x, y, 2].SendMessage("ChangeDirection", -1);
                            }
                            AddColorIndicator(x, y);
                        }
                        else if (newTile == treadmill)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorTreadmillObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floorTreadmill";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(treadmillObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "treadmill";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = treadmill;
                            if (rebuildingLevel == true)
                            {
                                //loading from file
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = 1;	//1 = right   -1 = left
                            }
                            // Slot 3 goes straight to ReverseDirection, so both 1 and -1 reach the
                            // piece unchanged.
                            tileObject[x, y, 2].SendMessage("ReverseDirection", global::levelData.tileData[x, y, 3]);
                            AddColorIndicator(x, y);
                            AddEdges(x, y);
                        }
                        else if (newTile == cradle)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            // The cradle shows a robot model in slot 0 playing cradleIdle, but the
                            // cell code is the plain cradle code, not a packed robot, so
                            // BuildLevel replays it as a single tile.
                            tileObject[x, y, 0] = (GameObject)Instantiate(robotObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 0];
                            selectedTile.name = "robot";
                            selectedTile.animation.Play("cradleIdle");
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(cradleObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "cradle";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = cradle;
                            // AddEdges reads only the neighbours' codes, so calling it before the
                            // defaults are written gives the same edges.
                            AddEdges(x, y);
                            if (rebuildingLevel == true)
                            {
                            }
                            else
                            {
                                global::levelData.tileData[x, y, 1] = 0;		//player or robot color toggle
                                global::levelData.tileData[x, y, 2] = 0;		//pole color
                                global::levelData.tileData[x, y, 3] = 0;
                            }
                            AddColorIndicator(x, y);
                        }
                        else if (newTile == transporter)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            // The transporter writes nothing to slots 1 to 3 and gets no colour
                            // indicator, so whatever those slots held stays.
                            tileObject[x, y, 2] = (GameObject)Instantiate(transporterObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "transporter";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            global::levelData.tileData[x, y, 0] = transporter;
                            AddEdges(x, y);
                        }
                        else if (newTile == armCrate || newTile == hammer || newTile == scaredRobots || newTile == sleepingRobots || newTile == magnet || newTile == decoy || newTile == robotToCrate)
                        {
                            if (global::levelData.tileData[x, y, 0] / 100 == player || global::levelData.tileData[x, y, 0] == player)
                            {
                                playerAdded = false;
                                playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
                            }
                            PurgeTile(x, y);
                            int sc = 0;
                            for (; sc < 15; sc++)
                            {
                                if (sc != 6)
                                {
                                    Destroy(tileObject[x, y, sc]);
                                }
                            }
                            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 1];
                            selectedTile.name = "floor";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 2] = (GameObject)Instantiate(powerUpObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 2];
                            selectedTile.name = "powerUp";
                            Destroy(selectedTile.collider);
                            tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
                            selectedTile = tileObject[x, y, 14];
                            selectedTile.name = "wallCollider";
                            // SelectScreen picks the face 0 to 6 in code order from armCrate to
                            // robotToCrate. Slot 2 becomes 10 for scaredRobots, sleepingRobots and
                            // decoy on new placement and keeps its saved value on rebuild; the
                            // other four codes reset it to 0 in both cases.
                            int powerUpType = currentTile;
                            if (powerUpType == armCrate)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 0);
                                global::levelData.tileData[x, y, 0] = armCrate;
                                global::levelData.tileData[x, y, 2] = 0;
                            }
                            else if (powerUpType == hammer)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 1);
                                global::levelData.tileData[x, y, 0] = hammer;
                                global::levelData.tileData[x, y, 2] = 0;
                            }
                            else if (powerUpType == scaredRobots)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 2);
                                global::levelData.tileData[x, y, 0] = scaredRobots;
                                if (rebuildingLevel == false)
                                {
                                    global::levelData.tileData[x, y, 2] = 10;
                                }
                            }
                            else if (powerUpType == sleepingRobots)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 3);
                                global::levelData.tileData[x, y, 0] = sleepingRobots;
                                if (rebuildingLevel == false)
                                {
                                    global::levelData.tileData[x, y, 2] = 10;
                                }
                            }
                            else if (powerUpType == magnet)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 4);
                                global::levelData.tileData[x, y, 0] = magnet;
                                global::levelData.tileData[x, y, 2] = 0;
                            }
                            else if (powerUpType == decoy)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 5);
                                global::levelData.tileData[x, y, 0] = decoy;
                                if (rebuildingLevel == false)
                                {
                                    global::levelData.tileData[x, y, 2] = 10;
                                }
                            }
                            else if (powerUpType == robotToCrate)
                            {
                                tileObject[x, y, 2].SendMessage("SelectScreen", 6);
                                global::levelData.tileData[x, y, 0] = robotToCrate;
                                global::levelData.tileData[x, y, 2] = 0;
                            }
                            AddEdges(x, y);
                        }
                    }
			}
	}



    /// <summary>
    /// Builds a ladder cell from its stack position in slot 2: top and midway pieces stand over a
    /// gap, bottom and single pieces over floor, and the top and single pieces use the half ladder.
    /// Every slot except the crate in 6 is cleared first, and slot 0 becomes the bare ladder code,
    /// so a packed item is dropped.
    /// </summary>
    public virtual void AddLadder(int x, int y)
    {
        int sc = 0;
        for (; sc < 15; sc++)
        {
            if (sc != 6)
            {
                Destroy(tileObject[x, y, sc]);
            }
        }
        GameObject selectedTile;
        // A position outside the four constants builds no floor or ladder, only the wall collider.
        int tileType = global::levelData.tileData[x, y, 2];
        if (tileType == ladderTop)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(gapObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "gap";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(ladderHalfObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "ladderHalf";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderMidway)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(gapObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "gap";
            Destroy(selectedTile.collider);
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(ladderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "ladder";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderBottom)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floor";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(ladderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "ladder";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderSingle)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floor";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(ladderHalfObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "ladderHalf";
            Destroy(selectedTile.collider);
        }
        tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
        selectedTile = tileObject[x, y, 14];
        selectedTile.name = "wallCollider";
        global::levelData.tileData[x, y, 0] = ladder;
    }

    /// <summary>
    /// Builds a tube cell from slot 2 like AddLadder. Bottom and single pieces stand on floorTube
    /// with a tubeBase in slot 3; a single piece also gets tubeBaseUpper in slot 4, which a top
    /// piece has in slot 3. A single tube is sent the midway position.
    /// </summary>
    public virtual void AddTube(int x, int y)
    {
        int sc = 0;
        for (; sc < 15; sc++)
        {
            if (sc != 6)
            {
                Destroy(tileObject[x, y, sc]);
            }
        }
        GameObject selectedTile;
        int tileType = global::levelData.tileData[x, y, 2];
        if (tileType == ladderTop)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(gapObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "gap";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(tubeTopObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "tubeTop";
            Destroy(selectedTile.collider);
            // The tube piece is told its position and the facing from slot 3 after creation, so
            // slot 3 must be set before calling.
            tileObject[x, y, 2].SendMessage("SetPosition", ladderTop);
            tileObject[x, y, 2].SendMessage("SetDirection", global::levelData.tileData[x, y, 3]);
            tileObject[x, y, 3] = (GameObject)Instantiate(tubeBaseUpperObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 3];
            selectedTile.name = "tubeBaseUpper";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderMidway)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(gapObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "gap";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(tubeObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "tube";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2].SendMessage("SetPosition", ladderMidway);
            tileObject[x, y, 2].SendMessage("SetDirection", global::levelData.tileData[x, y, 3]);
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderBottom)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorTubeObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floorTube";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(tubeBottomObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "tubeBottom";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2].SendMessage("SetPosition", ladderBottom);
            tileObject[x, y, 2].SendMessage("SetDirection", global::levelData.tileData[x, y, 3]);
            tileObject[x, y, 3] = (GameObject)Instantiate(tubeBaseObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 3];
            selectedTile.name = "tubeBase";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderSingle)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorTubeObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floorTube";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(tubeObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "tubeTop";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2].SendMessage("SetPosition", ladderMidway);
            tileObject[x, y, 2].SendMessage("SetDirection", global::levelData.tileData[x, y, 3]);
            tileObject[x, y, 3] = (GameObject)Instantiate(tubeBaseObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 3];
            selectedTile.name = "tubeBase";
            Destroy(selectedTile.collider);
            tileObject[x, y, 4] = (GameObject)Instantiate(tubeBaseUpperObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 4];
            selectedTile.name = "tubeBaseUpper";
            Destroy(selectedTile.collider);
        }
        tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
        selectedTile = tileObject[x, y, 14];
        selectedTile.name = "wallCollider";
        global::levelData.tileData[x, y, 0] = tube;
    }

    /// <summary>
    /// Builds a crate cage from slot 2. The floor code gives floor plus a cage in slot 4 coloured
    /// from slot 1; ladderBottom gives a tube bottom whose beam faces as slot 3 says, a tube base
    /// and a cage named by colour. Any other value leaves only the collider. Slot 0 becomes the
    /// crateCage code.
    /// </summary>
    public virtual void AddCrateCage(int x, int y)
    {
        int sc = 0;
        for (; sc < 15; sc++)
        {
            if (sc != 6)
            {
                Destroy(tileObject[x, y, sc]);
            }
        }
        GameObject selectedTile;
        tubeBeam beam;
        crateArms arms;
        int tileType = global::levelData.tileData[x, y, 2];
        if (tileType == floor)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floor";
            tileObject[x, y, 4] = (GameObject)Instantiate(crateCageObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 4];
            selectedTile.name = "crateCage0";
            Destroy(selectedTile.collider);
            arms = (crateArms)selectedTile.GetComponent("crateArms");
            arms.UpdateColor(global::levelData.tileData[x, y, 1]);
        }
        else if (tileType == ladderBottom)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorTubeObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floorTube";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(tubeObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "tubeBottom";
            Destroy(selectedTile.collider);
            beam = (tubeBeam)selectedTile.GetComponent("tubeBeam");
            beam.direction = global::levelData.tileData[x, y, 3];
            tileObject[x, y, 3] = (GameObject)Instantiate(tubeBaseObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 3];
            selectedTile.name = "tubeBase";
            Destroy(selectedTile.collider);
            tileObject[x, y, 4] = (GameObject)Instantiate(crateCageObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 4];
            selectedTile.name = "crateCage" + global::levelData.tileData[x, y, 1];
            Destroy(selectedTile.collider);
        }
        tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
        selectedTile = tileObject[x, y, 14];
        selectedTile.name = "wallCollider";
        global::levelData.tileData[x, y, 0] = crateCage;
    }

    /// <summary>
    /// Same shape as AddLadder with pole pieces: gap pieces for top and midway, floorPole for
    /// bottom and single, and the half pole at top and single. Slot 0 becomes the bare pole code,
    /// dropping any packed item.
    /// </summary>
    public virtual void AddPole(int x, int y)
    {
        int sc = 0;
        for (; sc < 15; sc++)
        {
            if (sc != 6)
            {
                Destroy(tileObject[x, y, sc]);
            }
        }
        GameObject selectedTile;
        int tileType = global::levelData.tileData[x, y, 2];
        if (tileType == ladderTop)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(poleGapTopObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "poleGapTop";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(poleHalfObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "poleHalf";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderMidway)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(poleGapObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "poleGap";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(poleMidwayObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "poleMidway";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderBottom)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorPoleObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floorPole";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(poleBottomObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "poleBottom";
            Destroy(selectedTile.collider);
        }
        else if (tileType == ladderSingle)
        {
            tileObject[x, y, 1] = (GameObject)Instantiate(floorPoleObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 1];
            selectedTile.name = "floorPole";
            Destroy(selectedTile.collider);
            tileObject[x, y, 2] = (GameObject)Instantiate(poleHalfObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
            selectedTile = tileObject[x, y, 2];
            selectedTile.name = "poleHalf";
            Destroy(selectedTile.collider);
        }
        // The facing message goes out only for slot 3 values 1 and -1; any other value leaves the
        // piece as the prefab made it.
        if (global::levelData.tileData[x, y, 3] == 1)
        {
            tileObject[x, y, 2].SendMessage("SetDirection", 1);
        }
        if (global::levelData.tileData[x, y, 3] == -1)
        {
            tileObject[x, y, 2].SendMessage("SetDirection", -1);
        }
        tileObject[x, y, 14] = (GameObject)Instantiate(wallColliderObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
        selectedTile = tileObject[x, y, 14];
        selectedTile.name = "wallCollider";
        global::levelData.tileData[x, y, 0] = pole;
    }

    /// <summary>
    /// Rebuilds a crate from a saved slot-4 value. Values 10 to 19 divide to 1 and place the crate
    /// with colour value minus 10, so 13 shows colour 3; other values place nothing.
    /// </summary>
    public virtual void AdditionalObject(int slotValue, int x, int y)
    {
        float tileType = Mathf.Floor(slotValue / 10);
        if (tileType == 1)
        {
            tileObject[x, y, 6] = (GameObject)Instantiate(crateObject, new Vector3(4 * x, 7 * y, -3), Quaternion.identity);
            GameObject crateTile = tileObject[x, y, 6];
            crateTile.name = "crate";
            crateTile.BroadcastMessage("UpdateColor", global::levelData.tileData[x, y, 4] - 10);
        }
    }

    /// <summary>
    /// Re-links a stack piece at (x, y) with matching neighbours, using currentTile to choose which
    /// builder to run.
    /// </summary>
    public virtual void UpdateTile(int x, int y)
    {
        bool addEdgeAbove = false;
        bool addEdgeBelow = false;
        // Neighbours match on exact slot-0 equality, so a cell with a packed item does not link.
        if (y < maxY - 1)
        {
            if (global::levelData.tileData[x, y, 0] == global::levelData.tileData[x, y + 1, 0])
            {
                addEdgeAbove = true;
            }
        }
        if (y > 0)
        {
            if (global::levelData.tileData[x, y, 0] == global::levelData.tileData[x, y - 1, 0])
            {
                addEdgeBelow = true;
            }
        }
        // The stored position is rewritten from the neighbour flags and the cell rebuilt with the
        // builder for currentTile. Example: a single piece with a match only below becomes top; a
        // bottom piece with a match below becomes top. Combinations without a branch leave the
        // cell unchanged.
        int position = global::levelData.tileData[x, y, 2];
        if (position == ladderSingle)
        {
            if (addEdgeBelow == true && addEdgeAbove == false)
            {
                global::levelData.tileData[x, y, 2] = ladderTop;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                }
                AddEdges(x, y);
            }
            else if (addEdgeAbove == true && addEdgeBelow == true)
            {
                global::levelData.tileData[x, y, 2] = ladderMidway;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                }
                AddEdges(x, y);
            }
            else if (addEdgeAbove == true)
            {
                global::levelData.tileData[x, y, 2] = ladderBottom;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                    AddColorIndicator(x, y + 1);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                    AddColorIndicator(x, y + 1);
                }
                AddEdges(x, y);
            }
        }
        else if (position == ladderTop)
        {
            if (addEdgeAbove == true && addEdgeBelow == true)
            {
                global::levelData.tileData[x, y, 2] = ladderMidway;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                }
                AddEdges(x, y);
            }
            else if (addEdgeAbove == true)
            {
                global::levelData.tileData[x, y, 2] = ladderBottom;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                    AddColorIndicator(x, y + 1);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                    AddColorIndicator(x, y + 1);
                }
                AddEdges(x, y);
            }
        }
        else if (position == ladderMidway)
        {
            if (addEdgeAbove == true)
            {
                global::levelData.tileData[x, y, 2] = ladderBottom;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                    AddColorIndicator(x, y + 1);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                    AddColorIndicator(x, y + 1);
                }
                AddEdges(x, y);
            }
            else if (addEdgeBelow == true)
            {
                global::levelData.tileData[x, y, 2] = ladderTop;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                }
                AddEdges(x, y);
            }
        }
        else if (position == ladderBottom)
        {
            if (addEdgeBelow == true)
            {
                global::levelData.tileData[x, y, 2] = ladderTop;
                int activeTile = currentTile;
                if (activeTile == ladder)
                {
                    AddLadder(x, y);
                }
                else if (activeTile == tube)
                {
                    AddTube(x, y);
                }
                else if (activeTile == pole)
                {
                    AddPole(x, y);
                }
                AddEdges(x, y);
            }
            else if (addEdgeAbove == true)
            {
                if (addEdgeBelow == true)
                {
                    global::levelData.tileData[x, y, 2] = ladderMidway;
                    int activeTile = currentTile;
                    if (activeTile == ladder)
                    {
                        AddLadder(x, y);
                    }
                    else if (activeTile == tube)
                    {
                        AddTube(x, y);
                    }
                    else if (activeTile == pole)
                    {
                        AddPole(x, y);
                    }
                    AddEdges(x, y);
                }
            }
        }
        // The neighbour above is then made to agree with this cell: if this cell no longer links
        // up (top or single) its midway becomes bottom and top becomes single; otherwise its
        // single becomes top and bottom becomes midway.
        if (addEdgeAbove == true)
        {
            if (global::levelData.tileData[x, y, 2] == ladderTop || global::levelData.tileData[x, y, 2] == ladderSingle)
            {
                if (global::levelData.tileData[x, y + 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderBottom;
                }
                if (global::levelData.tileData[x, y + 1, 2] == ladderTop)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderSingle;
                }
            }
            else
            {
                if (global::levelData.tileData[x, y + 1, 2] == ladderSingle)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderTop;
                }
                if (global::levelData.tileData[x, y + 1, 2] == ladderBottom)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderMidway;
                }
            }
            // Neighbours are rebuilt with the builder for currentTile, so the result is only
            // consistent when currentTile is the stack type of this column.
            int aboveTile = currentTile;
            if (aboveTile == ladder)
            {
                AddLadder(x, y + 1);
            }
            else if (aboveTile == tube)
            {
                AddTube(x, y + 1);
                AddColorIndicator(x, y + 1);
            }
            else if (aboveTile == pole)
            {
                AddPole(x, y + 1);
                AddColorIndicator(x, y + 1);
            }
            AddEdges(x, y + 1);
        }
        // Mirror of the step above for the cell below: a bottom or single here unlinks it, any
        // other position links it.
        if (addEdgeBelow == true)
        {
            if (global::levelData.tileData[x, y, 2] == ladderBottom || global::levelData.tileData[x, y, 2] == ladderSingle)
            {
                if (global::levelData.tileData[x, y - 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderTop;
                }
                if (global::levelData.tileData[x, y - 1, 2] == ladderBottom)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderSingle;
                }
            }
            else
            {
                if (global::levelData.tileData[x, y - 1, 2] == ladderSingle)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderBottom;
                }
                if (global::levelData.tileData[x, y - 1, 2] == ladderTop)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderMidway;
                }
            }
            int belowTile = currentTile;
            if (belowTile == ladder)
            {
                AddLadder(x, y - 1);
            }
            else if (belowTile == tube)
            {
                AddTube(x, y - 1);
                AddColorIndicator(x, y - 1);
            }
            else if (belowTile == pole)
            {
                AddPole(x, y - 1);
                AddColorIndicator(x, y - 1);
            }
            AddEdges(x, y - 1);
        }
    }

    /// <summary>
    /// Detaches a ladder, pole or tube cell from its stack before the cell is overwritten, by
    /// shortening neighbours with the exact same code: the piece above turns top into single and
    /// midway into bottom, the piece below turns bottom into single and midway into top. Each
    /// changed neighbour is rebuilt with its edges. Cells of other types are left alone, and the
    /// call must come while this cell still holds its old code.
    /// </summary>
    public virtual void PurgeTile(int x, int y)
    {
        bool neighborAbove = false;
        bool neighborBelow = false;
        if (global::levelData.tileData[x, y, 0] == ladder || global::levelData.tileData[x, y, 0] == pole || global::levelData.tileData[x, y, 0] == tube)
        {
            if (y < maxY - 1)
            {
                if (global::levelData.tileData[x, y, 0] == global::levelData.tileData[x, y + 1, 0])
                {
                    neighborAbove = true;
                }
            }
            if (y > 0)
            {
                if (global::levelData.tileData[x, y, 0] == global::levelData.tileData[x, y - 1, 0])
                {
                    neighborBelow = true;
                }
            }
        }
        if (neighborAbove == true)
        {
            int neighborTile = global::levelData.tileData[x, y + 1, 0];
            if (neighborTile == ladder)
            {
                // The two tests run in sequence; a piece changed by the first no longer matches
                // the second, so each neighbour moves at most one step.
                if (global::levelData.tileData[x, y + 1, 2] == ladderTop)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderSingle;
                }
                if (global::levelData.tileData[x, y + 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderBottom;
                }
                AddLadder(x, y + 1);
                AddEdges(x, y + 1);
            }
            else if (neighborTile == pole)
            {
                if (global::levelData.tileData[x, y + 1, 2] == ladderTop)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderSingle;
                }
                if (global::levelData.tileData[x, y + 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderBottom;
                }
                AddPole(x, y + 1);
                AddEdges(x, y + 1);
                // Pole and tube neighbours also redraw their colour indicator, since the bottom
                // piece that carries it may have changed.
                AddColorIndicator(x, y + 1);
            }
            else if (neighborTile == tube)
            {
                if (global::levelData.tileData[x, y + 1, 2] == ladderTop)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderSingle;
                }
                if (global::levelData.tileData[x, y + 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y + 1, 2] = ladderBottom;
                }
                AddTube(x, y + 1);
                AddEdges(x, y + 1);
                AddColorIndicator(x, y + 1);
            }
        }
        if (neighborBelow == true)
        {
            int neighborTile = global::levelData.tileData[x, y - 1, 0];
            if (neighborTile == ladder)
            {
                if (global::levelData.tileData[x, y - 1, 2] == ladderBottom)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderSingle;
                }
                if (global::levelData.tileData[x, y - 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderTop;
                }
                AddLadder(x, y - 1);
                AddEdges(x, y - 1);
            }
            else if (neighborTile == pole)
            {
                if (global::levelData.tileData[x, y - 1, 2] == ladderBottom)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderSingle;
                }
                if (global::levelData.tileData[x, y - 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderTop;
                }
                AddPole(x, y - 1);
                AddEdges(x, y - 1);
                AddColorIndicator(x, y - 1);
            }
            else if (neighborTile == tube)
            {
                if (global::levelData.tileData[x, y - 1, 2] == ladderBottom)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderSingle;
                }
                if (global::levelData.tileData[x, y - 1, 2] == ladderMidway)
                {
                    global::levelData.tileData[x, y - 1, 2] = ladderTop;
                }
                AddTube(x, y - 1);
                AddEdges(x, y - 1);
                AddColorIndicator(x, y - 1);
            }
        }
    }

    /// <summary>
    /// Cycles the computer's colour in slot 1 through 0 to 8, wrapping 8 to 0, and passes it to the
    /// computer component of the piece in slot 2, which must hold the computer.
    /// </summary>
    public virtual void UpdateComputer(int x, int y)
    {
        computer comp;
        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y, 1] + 1;
        if (global::levelData.tileData[x, y, 1] == 9)
        {
            global::levelData.tileData[x, y, 1] = 0;
        }
        comp = (computer)tileObject[x, y, 2].GetComponent("computer");
        comp.UpdateScreenColor(global::levelData.tileData[x, y, 1]);
    }

    /// <summary>
    /// Cycles slot 4 through 10 to 18, with 18 wrapping to 10, and broadcasts the value minus 10,
    /// so colours 0 to 8, to the crate in slot 6.
    /// </summary>
    public virtual void UpdateCrate(int x, int y)
    {
        global::levelData.tileData[x, y, 4] = global::levelData.tileData[x, y, 4] + 1;
        if (global::levelData.tileData[x, y, 4] == 19)
        {
            global::levelData.tileData[x, y, 4] = 10;
        }
        tileObject[x, y, 6].BroadcastMessage("UpdateColor", global::levelData.tileData[x, y, 4] - 10);
    }

    /// <summary>
    /// Same 0 to 8 cycle on slot 1, applied through the crateArms component of the cage in slot 4.
    /// </summary>
    public virtual void UpdateCrateCage(int x, int y)
    {
        crateArms arms;
        global::levelData.tileData[x, y, 1] = global::levelData.tileData[x, y, 1] + 1;
        if (global::levelData.tileData[x, y, 1] == 9)
        {
            global::levelData.tileData[x, y, 1] = 0;
        }
        arms = (crateArms)tileObject[x, y, 4].GetComponent("crateArms");
        arms.UpdateColor(global::levelData.tileData[x, y, 1]);
    }

    /// <summary>
    /// Adds this cell's side pieces toward the grid border and toward empty or meteor neighbours,
    /// and for each occupied neighbour removes that neighbour's edge facing this cell. Example:
    /// floor placed at x = 5 with floor at x = 4 and nothing at x = 6 destroys slot 12 of x = 4,
    /// adds no left edge and adds a right edge here. This cell's own existing edges are not
    /// removed.
    /// </summary>
    public virtual void AddEdges(int x, int y)
    {
        bool addLeft = false;
        bool addRight = false;
        if (x == 0)
        {
            addLeft = true;
        }
        else if (global::levelData.tileData[x - 1, y, 0] == unused || global::levelData.tileData[x - 1, y, 0] == meteor)
        {
            addLeft = true;
        }
        else
        {
            // The left neighbour is occupied, so its right edge, slot 12, now lies between two
            // filled cells and is destroyed.
            Destroy(tileObject[x - 1, y, 12]);
        }
        if (x == maxX - 1)
        {
            addRight = true;
        }
        else if (global::levelData.tileData[x + 1, y, 0] == unused || global::levelData.tileData[x + 1, y, 0] == meteor)
        {
            addRight = true;
        }
        else
        {
            // Likewise the right neighbour loses its left edge in slot 11.
            Destroy(tileObject[x + 1, y, 11]);
        }
        if (addLeft == true)
        {
            AddEdgeLeft(x, y);
        }
        if (addRight == true)
        {
            AddEdgeRight(x, y);
        }
    }

    /// <summary>
    /// Slot 11 holds the left edge and slot 12 the right; AddEdges destroys these slots on
    /// neighbours by number, so the pairing must stay as it is.
    /// </summary>
    public virtual void AddEdgeLeft(int x, int y)
    {
        tileObject[x, y, 11] = (GameObject)Instantiate(sideLeftObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
        Destroy(tileObject[x, y, 11].collider);
    }

    public virtual void AddEdgeRight(int x, int y)
    {
        tileObject[x, y, 12] = (GameObject)Instantiate(sideRightObject, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
        Destroy(tileObject[x, y, 12].collider);
    }

    /// <summary>
    /// Spreads the facing in slot 3 of (x, y) over its connected pole or tube stack and sends it to
    /// each piece. Going up, the walk passes cells of the same base type until it meets a bottom
    /// piece, which starts another stack; going down it stops at a top piece for the same reason.
    /// Poles get 1 for 1 and -1 for any other value; tubes get the raw value. Other tile types are
    /// ignored.
    /// </summary>
    public virtual void UpdateDirection(int x, int y)
    {
        int tileType = Mathf.Abs(global::levelData.tileData[x, y, 0] - (global::levelData.tileData[x, y, 0] / 100) * 100);
        int ct;
        if (tileType == pole)
        {
            if (global::levelData.tileData[x, y, 3] == 1)
            {
                tileObject[x, y, 2].SendMessage("SetDirection", 1);
            }
            else
            {
                tileObject[x, y, 2].SendMessage("SetDirection", -1);
            }
            if (y < maxY - 1)
            {
                ct = y + 1;
                for (; ct < maxY; ct++)
                {
                    // Example: poles at y = 1 (bottom), 2 (midway), 3 (top) and another bottom at
                    // 4. From y = 2 the walk up sets y = 3 and stops at 4, and the walk down sets
                    // y = 1 and stops at y = 0 if it holds no pole.
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == pole && global::levelData.tileData[x, ct, 2] != ladderBottom)
                    {
                        global::levelData.tileData[x, ct, 3] = global::levelData.tileData[x, y, 3];
                        if (global::levelData.tileData[x, ct, 3] == 1)
                        {
                            tileObject[x, ct, 2].SendMessage("SetDirection", 1);
                        }
                        else
                        {
                            tileObject[x, ct, 2].SendMessage("SetDirection", -1);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (y > 0)
            {
                ct = y - 1;
                for (; ct >= 0; ct--)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == pole && global::levelData.tileData[x, ct, 2] != ladderTop)
                    {
                        global::levelData.tileData[x, ct, 3] = global::levelData.tileData[x, y, 3];
                        if (global::levelData.tileData[x, ct, 3] == 1)
                        {
                            tileObject[x, ct, 2].SendMessage("SetDirection", 1);
                        }
                        else
                        {
                            tileObject[x, ct, 2].SendMessage("SetDirection", -1);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        else if (tileType == tube)
        {
            // Tubes receive slot 3 unchanged, where poles receive only 1 or -1.
            tileObject[x, y, 2].SendMessage("SetDirection", global::levelData.tileData[x, y, 3]);
            if (y < maxY - 1)
            {
                ct = y + 1;
                for (; ct < maxY; ct++)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == tube && global::levelData.tileData[x, ct, 2] != ladderBottom)
                    {
                        global::levelData.tileData[x, ct, 3] = global::levelData.tileData[x, y, 3];
                        tileObject[x, ct, 2].SendMessage("SetDirection", global::levelData.tileData[x, ct, 3]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (y > 0)
            {
                ct = y - 1;
                for (; ct >= 0; ct--)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == tube && global::levelData.tileData[x, ct, 2] != ladderTop)
                    {
                        global::levelData.tileData[x, ct, 3] = global::levelData.tileData[x, y, 3];
                        tileObject[x, ct, 2].SendMessage("SetDirection", global::levelData.tileData[x, ct, 3]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies the colour in slot 1 of (x, y) over the same connected stack that UpdateDirection
    /// walks, then redraws the colour indicator. Only tileData changes in the walk; the indicator
    /// is the only piece given the colour.
    /// </summary>
    public virtual void UpdateGroup(int x, int y)
    {
        int tileType = Mathf.Abs(global::levelData.tileData[x, y, 0] - (global::levelData.tileData[x, y, 0] / 100) * 100);
        poleController poleScript;
        int ct;
        if (tileType == pole)
        {
            poleScript = (poleController)tileObject[x, y, 2].GetComponent("poleController");
            if (y < maxY - 1)
            {
                ct = y + 1;
                for (; ct < maxY; ct++)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == pole && global::levelData.tileData[x, ct, 2] != ladderBottom)
                    {
                        global::levelData.tileData[x, ct, 1] = global::levelData.tileData[x, y, 1];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (y > 0)
            {
                ct = y - 1;
                for (; ct >= 0; ct--)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == pole && global::levelData.tileData[x, ct, 2] != ladderTop)
                    {
                        global::levelData.tileData[x, ct, 1] = global::levelData.tileData[x, y, 1];
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        else if (tileType == tube)
        {
            tubeBeam beam = (tubeBeam)tileObject[x, y, 2].GetComponent("tubeBeam");
            if (y < maxY - 1)
            {
                ct = y + 1;
                for (; ct < maxY; ct++)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == tube && global::levelData.tileData[x, ct, 2] != ladderBottom)
                    {
                        global::levelData.tileData[x, ct, 1] = global::levelData.tileData[x, y, 1];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (y > 0)
            {
                ct = y - 1;
                for (; ct >= 0; ct--)
                {
                    if (Mathf.Abs(global::levelData.tileData[x, ct, 0] - (global::levelData.tileData[x, ct, 0] / 100) * 100) == tube && global::levelData.tileData[x, ct, 2] != ladderTop)
                    {
                        global::levelData.tileData[x, ct, 1] = global::levelData.tileData[x, y, 1];
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        AddColorIndicator(x, y);
    }

    /// <summary>
    /// Shows a stack's colour once, at its bottom piece, in slot 5 raised 0.3 above the cell; a
    /// colour of -1 means none and removes the indicator. Bottom and single pieces and the device
    /// codes 13 to 19, trigger through cradle, carry their own indicator; any other cell walks down
    /// the column to the first bottom piece and uses that cell's colour.
    /// </summary>
    public virtual void AddColorIndicator(int x, int y)
    {
        colorIndicator indicator = null;
        int updateTo = -1;
        if (global::levelData.tileData[x, y, 1] != -1)
        {
            if (global::levelData.tileData[x, y, 2] == ladderBottom || global::levelData.tileData[x, y, 2] == ladderSingle || (global::levelData.tileData[x, y, 0] > hiding && global::levelData.tileData[x, y, 0] < transporter))
            {
                Destroy(tileObject[x, y, 5]);
                tileObject[x, y, 5] = (GameObject)Instantiate(colorIndicatorObject, new Vector3(4 * x, (7 * y) + 0.3f, 0), Quaternion.identity);
                indicator = (colorIndicator)tileObject[x, y, 5].GetComponent("colorIndicator");
            }
            else if (y > 0)
            {
                // The downward walk looks only at slot 2 and stops at the first cell whose
                // position is bottom. Example: a pole stack from y = 2 (bottom) to y = 4 (top),
                // updated from y = 4, redraws the indicator at y = 2 with the colour stored at y =
                // 2.
                int ct = y - 1;
                for (; ct >= 0; ct--)
                {
                    if (global::levelData.tileData[x, ct, 2] == ladderBottom)
                    {
                        Destroy(tileObject[x, ct, 5]);
                        tileObject[x, ct, 5] = (GameObject)Instantiate(colorIndicatorObject, new Vector3(4 * x, (7 * ct) + 0.3f, 0), Quaternion.identity);
                        updateTo = ct;
                        indicator = (colorIndicator)tileObject[x, updateTo, 5].GetComponent("colorIndicator");
                        break;
                    }
                }
            }
            // updateTo is set only when the indicator went to a bottom piece below; the colour
            // then comes from that piece rather than from (x, y).
            if (updateTo > -1)
            {
                indicator.UpdateColor(global::levelData.tileData[x, updateTo, 1]);
            }
            else
            {
                indicator.UpdateColor(global::levelData.tileData[x, y, 1]);
            }
        }
        else
        {
            // With no colour, the indicator at this bottom piece, or at the first bottom piece
            // below, is destroyed.
            if (global::levelData.tileData[x, y, 2] == ladderBottom)
            {
                Destroy(tileObject[x, y, 5]);
            }
            if (global::levelData.tileData[x, y, 2] != ladderBottom)
            {
                if (y > 0)
                {
                    int ct = y - 1;
                    for (; ct >= 0; ct--)
                    {
                        if (global::levelData.tileData[x, ct, 2] == ladderBottom)
                        {
                            Destroy(tileObject[x, ct, 5]);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recreates every piece from tileData by replaying AddObject cell by cell, with
    /// rebuildingLevel set so stored colours, states and stack positions are kept. currentTile is
    /// borrowed for each cell and restored at the end. It expects SetupGrid to have run and each
    /// cell to hold only its placeholder, as after Start or LoadLevelData.
    /// </summary>
    public virtual void BuildLevel()
    {
        int currentTileType = currentTile;
        rebuildingLevel = true;
        for (int x = 0; x < maxX; x++)
        {
            for (int y = 0; y < maxY; y++)
            {
                // Cells are visited x outer and y inner, the same order as the saved text, and
                // empty cells are skipped.
                if (global::levelData.tileData[x, y, 0] != unused)
                {
                    // A code below 100 in magnitude is a single tile and is replayed directly with
                    // robotDirection 0.
                    if (Mathf.Abs(global::levelData.tileData[x, y, 0]) < 100)
                    {
                        robotDirection = 0;
                        currentTile = global::levelData.tileData[x, y, 0];
                        AddObject(tileObject[x, y, 0], x, y);
                    }
                    else
                    {
                        print(" tileData:" + global::levelData.tileData[x, y, 0]);
                        // The division is done on ints, so Floor has nothing left
                        // to round. For 502 this gives 5, and for -601 the absolute value of -6
                        // gives 6.
                        int extraTile = (int)Mathf.Floor(Mathf.Abs(global::levelData.tileData[x, y, 0] / 100));
                        // The base is what remains after the item: for -601 this gives 601 - 600 =
                        // 1, floor.
                        currentTile = Mathf.Abs(global::levelData.tileData[x, y, 0]) - extraTile * 100;
                        robotDirection = 1;
                        if (global::levelData.tileData[x, y, 0] < 0)
                        {
                            robotDirection = -1;
                        }
                        print("robotDirection:" + robotDirection);
                        // The first AddObject builds the base; currentTile then switches to the
                        // packed item and a second call adds it on top with the saved facing. For
                        // -601, floor is built first and the robot path then stores -(600 + 1)
                        // again.
                        AddObject(tileObject[x, y, 0], x, y);
                        if (extraTile == player)
                        {
                            currentTile = player;
                        }
                        if (extraTile == robot)
                        {
                            currentTile = robot;
                        }
                        if (extraTile == coin)
                        {
                            currentTile = coin;
                        }
                        AddObject(tileObject[x, y, 0], x, y);
                    }
                    // A non-zero slot 4 brings a crate back once the cell's base and item are
                    // built.
                    if (global::levelData.tileData[x, y, 4] != 0)
                    {
                        AdditionalObject(global::levelData.tileData[x, y, 4], x, y);
                    }
                }
            }
        }
        // Restoring currentTile and clearing the flag returns AddObject to placement behaviour for
        // the designer.
        currentTile = currentTileType;
        rebuildingLevel = false;
        loadingMessage.active = false;
    }

    /// <summary>
    /// Writes tileData as one comma-separated string under the given PlayerPrefs key: five integers
    /// per cell, x outer and y inner, each followed by a comma. This is the order Start and
    /// LoadLevelData parse, so the three must change together.
    /// </summary>
    public virtual void SaveLevelData(string levelName)
    {
        // buildData starts null; string concatenation treats null as empty, so the first cell
        // begins the text.
        string buildData = null;
        for (int x = 0; x < maxX; x++)
        {
            for (int y = 0; y < maxY; y++)
            {
                if (global::levelData.tileData[x, y, 4] != 0)
                {
                    print("Crate slot:" + global::levelData.tileData[x, y, 4]);
                }
                buildData += global::levelData.tileData[x, y, 0] + "," + global::levelData.tileData[x, y, 1] + "," + global::levelData.tileData[x, y, 2] + "," + global::levelData.tileData[x, y, 3] + "," + global::levelData.tileData[x, y, 4] + ",";
            }
        }
        print("Saving level: " + levelName);
        PlayerPrefs.SetString(levelName, buildData);
        print("Data:" + buildData);
    }

    /// <summary>
    /// Builds the same text as SaveLevelData and puts it on the system clipboard instead of
    /// PlayerPrefs.
    /// </summary>
    public virtual void CopyLevelData()
    {
        string copyData = null;
        for (int x = 0; x < maxX; x++)
        {
            for (int y = 0; y < maxY; y++)
            {
                copyData += global::levelData.tileData[x, y, 0] + "," + global::levelData.tileData[x, y, 1] + "," + global::levelData.tileData[x, y, 2] + "," + global::levelData.tileData[x, y, 3] + "," + global::levelData.tileData[x, y, 4] + ",";
            }
        }
        // A TextEditor holding the text, with everything selected, is the route to the clipboard:
        // Copy takes the selection.
        TextEditor te = new TextEditor();
        te.content = new GUIContent(copyData);
        te.SelectAll();
        te.Copy();
        print("Exported to clipboard");
    }

    /// <summary>
    /// Copies the text stored under the solution key, or an empty string when the key is missing,
    /// to the clipboard the same way.
    /// </summary>
    public virtual void CopySolutionData()
    {
        TextEditor te = new TextEditor();
        te.content = new GUIContent(PlayerPrefs.GetString("solution", string.Empty));
        te.SelectAll();
        te.Copy();
        print("Exported to clipboard");
    }

    /// <summary>
    /// Coroutine that replaces the grid with the level stored under levelName; it must be started
    /// with StartCoroutine, since calling it directly only creates the iterator. It shows the
    /// loading message, waits one fixed-update step, marks the level untested, clears each cell to
    /// a placeholder while parsing, and rebuilds. workLevel is not touched here.
    /// </summary>
    public virtual IEnumerator LoadLevelData(string levelName)
    {
        loadingMessage.active = true;
        // Everything after this line runs only after the next fixed-update step.
        yield return new WaitForFixedUpdate();

        // The tested flag and label are reset to No before the key is read, so a missing level
        // still leaves the level marked untested.
        UpdateLevelTested(0);
        string workData = PlayerPrefs.GetString(levelName, "-1");
        print("workdata:" + workData);
        if (workData != "-1")
        {
            int cursor = 0;
            int nextComma = 0;
            for (int x = 0; x < maxX; x++)
            {
                for (int y = 0; y < maxY; y++)
                {
                    //Destroy existing objects
                    for (int sc = 0; sc < 15; sc++)
                    {
                        Destroy(tileObject[x, y, sc]);
                    }
                    // Each cell is left with only a fresh placeholder, crates included in the
                    // clearing, so BuildLevel starts from the state SetupGrid gives.
                    tileObject[x, y, 0] = (GameObject)Instantiate(editorTile, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);

                    // Same five-per-cell parse as Start. A short or malformed string makes the
                    // parse throw partway, after the earlier cells have already been cleared.
                    for (int i = 0; i < 5; ++i)
                    {
                        while (nextComma < workData.Length && workData.Substring(nextComma, 1) != ",")
                        {
                            nextComma++;
                        }
                        global::levelData.tileData[x, y, i] = int.Parse(workData.Substring(cursor, nextComma - cursor));
                        nextComma++;
                        cursor = nextComma;
                    }
                }
            }

            // The loaded level brings its own player, if it has one: BuildLevel lights the Play
            // button again for it. BuildLevel hides the loading message when it finishes. The
            // not-found branch below hides it itself.
            playerAdded = false;
            playButton.renderer.material.SetColor("_Emission", new Color(.125f, .125f, .125f, 0f));
            BuildLevel();
        }
        else
        {
            // No grid change happens when the key is missing; only the message is hidden.
            loadingMessage.active = false;
            print("Can't find level");
        }
    }

    /// <summary>
    /// Puts a packed item back on a cell after a stack builder wrote its bare code: a player, a
    /// coin, or a robot whose negative code means facing left. Its callers run with rebuildingLevel
    /// false, so AddObject takes its placement paths.
    /// </summary>
    public virtual void ReplaceExtraItem(int replaceItem, int x, int y)
    {
        print("here");
        int item = replaceItem;
        // The designer's selection is borrowed to drive AddObject and restored after it.
        int currentTileType = currentTile;
        if (item == player)
        {
            currentTile = player;
        }
        else if (item == -robot)
        {
            // For -6 the cell still holds a bare code, so AddObject's robot path packs it facing
            // left: a pole (3) becomes -603.
            robotDirection = -1;
            currentTile = robot;
        }
        else if (item == robot)
        {
            robotDirection = 1;
            currentTile = robot;
            // A robot added anew faces left; AddObject turns one already on the cell around, so
            // the cell first holds it facing left and it ends facing right again.
            global::levelData.tileData[x, y, 0] = -(robot * 100 + global::levelData.tileData[x, y, 0]);
        }
        else if (item == coin)
        {
            currentTile = coin;
        }
        // The cell's slot-0 object is passed only as AddObject's scratch reference.
        AddObject(tileObject[x, y, 0], x, y);
        currentTile = currentTileType;
    }

    /// <summary>
    /// Keeps the level label and the levelTested preference in step. -1 only redraws from the
    /// stored flag, where a missing key reads as 0 and shows No; 0 and 1 store the flag and redraw.
    /// Any other value changes nothing.
    /// </summary>
    public virtual void UpdateLevelTested(int nowTested)
    {
        int testedState = nowTested;
        if (testedState == -1)
        {
            // Only a stored 0 shows No; any other stored number shows Yes.
            if (PlayerPrefs.GetInt("levelTested") == 0)
            {
                levelNameText.Text = "Level: " + currentLevelName + "     Tested: No";
            }
            else
            {
                levelNameText.Text = "Level: " + currentLevelName + "     Tested: Yes";
            }
        }
        else if (testedState == 0)
        {
            levelNameText.Text = "Level: " + currentLevelName + "     Tested: No";
            PlayerPrefs.SetInt("levelTested", 0);
        }
        else if (testedState == 1)
        {
            levelNameText.Text = "Level: " + currentLevelName + "     Tested: Yes";
            PlayerPrefs.SetInt("levelTested", 1);
        }
    }
}
