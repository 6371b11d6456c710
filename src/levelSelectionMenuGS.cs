/*
 * Runs a level-select menu with five pages of up to 20 level tiles and a cutscene page, keeping
 * progress in PlayerPrefs. Awake loads the saved page, tile and highest level, then totals stars
 * and refreshes the tiles, focus highlight, section pointer and lock overlay. Update turns key,
 * stick and pad input into single-step moves. UpdateSelection applies those moves to a five-column
 * grid with a previous-page arrow and a next-page arrow. SelectionMade either changes page through
 * the arrows, wrapping between page 5 and cutscene page 0, or starts a cutscene or an unlocked
 * level. A level starts by parsing its saved comma-separated string into levelData.tileData and
 * loading the play scene asynchronously while a percentage is shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class levelSelectionMenuGS : MonoBehaviour {
	public int myNumber;

	/// <summary>
	/// Running sum built by CountAllStars and saved to the "totalStars" pref; the unlock checks and
	/// the lock overlay both compare against it.
	/// </summary>
	public int totalStars;

	public SpriteText starsTotalCollectedText;                                                   

	public GameObject starsNeededObject;                                                   
	public SpriteText starsNeededText;

	/// <summary>
	/// Section one covers levels 1-20, two 21-40, three 41-60, four 61-80 and five 81-90.
	/// </summary>
	public int section1Stars;                                                   
	public int section2Stars;
	public int section3Stars;
	public int section4Stars;
	public int section5Stars;
	public SpriteText section1StarsText;                                                   
	public SpriteText section2StarsText;                                                   
	public SpriteText section3StarsText;                                                   
	public SpriteText section4StarsText;                                                   
	public SpriteText section5StarsText;                                                   

	/// <summary>
	/// 0 is the cutscene page and 1 to 5 are level pages; tile t on page N is level t + 20*(N-1),
	/// and page 5 shows only tiles 1-10 (levels 81-90).
	/// </summary>
	public int levelPage;

	/// <summary>
	/// Tiles 1-20 run row by row in five columns; 0 stands for the previous-page arrow and 21 for
	/// the next-page arrow.
	/// </summary>
	public int currentActiveTile;
	/// <summary>
	/// Tile that last held focus; UpdateActiveTile stops it flashing, and after focus moves onto an
	/// arrow it is the tile focus returns to.
	/// </summary>
	public int previousActiveTile;

	public bool previousGroupTileActive;
	public bool nextGroupTileActive;

	public GameObject previousGroupTile;
	public GameObject nextGroupTile;

	/// <summary>
	/// Grid size used when parsing a saved level string in PlayNewLevel: 23 by 9 cells, with 5
	/// values per cell.
	/// </summary>
	public static int maxX = 23;
	public static int maxY = 9;

	/// <summary>
	/// Index 0 stays empty so that indexes match tile numbers 1-20.
	/// </summary>
	public GameObject[] selectionTiles;

	/// <summary>
	/// Each latch is set when its input fires and cleared on a frame without it, so a held stick
	/// moves focus only one step.
	/// </summary>
	public bool buttonPressed = false;
	public bool upPressed = false;
	public bool downPressed = false;
	public bool leftPressed = false;
	public bool rightPressed = false;

	private float delay;

	public int highestLevel;

	public levelData levelDataScript;

	public GameObject loadingText;
	public SpriteText loadingPercentText;                                                   

	public GameObject levelGroup;
	public GameObject cutscenesGroup;
	public GameObject startingCutsceneTile;
	public bool startingCutsceneTileActive = false;
	public GameObject winningCutsceneTile;
	public bool winningCutsceneTileActive = false;

	public GameObject section1Pointer;
	public GameObject section2Pointer;
	public GameObject section3Pointer;
	public GameObject section4Pointer;
	public GameObject section5Pointer;

	public SpriteText playerRankText;

	/// <summary>
	/// While false, Update reads no input; it is cleared while a scene loads or the quit menu is
	/// open, and set again by MakeInputActive, ReturningNow or a failed level load.
	/// </summary>
	public bool inputActive;

	public GameObject quitMenu;
	public GameObject musicObject;
	public GameObject winningVidLock;

	public AudioClip menuMove;
	public AudioClip menuSelect;

	public GameObject levels1To10;
	public GameObject levels11To20;
	public GameObject levelsBG;

	public void Awake(){
		// The defaults give a fresh profile level 1 unlocked, with page 1 and tile 1 focused.
		highestLevel = PlayerPrefs.GetInt("highestLevel", 1);
		levelPage = PlayerPrefs.GetInt("currentLevelPage", 1);

		currentActiveTile = PlayerPrefs.GetInt("currentActiveTile", 1);
		previousActiveTile = currentActiveTile;

		// Tiles are found by two-digit scene names: i=7 finds "level07" and i=14 finds "level14".
		selectionTiles = new GameObject[21];
		for(int i = 1; i < 21; i ++){
			if(i <= 9)
				selectionTiles[i] = GameObject.Find("level0" + i);
			else
				selectionTiles[i] = GameObject.Find("level" + i);
		}

		// CountAllStars runs first because PerformStarsCheck compares totalStars with the page
		// thresholds.
		CountAllStars();
		UpdateActiveTile();
		UpdateStars();
		UpdatePointer();
		PerformStarsCheck();
	}

	// Use this for initialization
	public void Start () {
		// The default volume of 0.5 gives 0.5/6 ≈ 0.083.
		musicObject.audio.volume =  PlayerPrefs.GetFloat("musicVolume", .5f)/6;
		iCadeBinding.setActive(true);

		buttonPressed = false;
		upPressed = false;
		downPressed = false;
		leftPressed = false;
		rightPressed = false;

		previousGroupTileActive = false;
		nextGroupTileActive = false;

		startingCutsceneTileActive = false;
		winningCutsceneTileActive = false;

		// Every input check in Update also requires Time.time > delay, so no input is read for 0.1
		// s after Start.
		delay = Time.time + 0.1f;

		inputActive = true;

		//if we are starting on the "levels 11-20" page, hide the levels 1-10
		if(levelPage == 5){
			// This is the same layout SelectionMade sets when it enters page 5: levels 1-10 are
			// shifted down, the background is shortened and the second ten tiles are hidden.
			Vector3 position = levels1To10.transform.localPosition;
			position.y = -.9f;
			levels1To10.transform.localPosition = position;
			Vector3 scale = levelsBG.transform.localScale;
			scale.y = 0.7f;
			levelsBG.transform.localScale = scale;
			levels11To20.SetActiveRecursively(false);
		}
	}
	
	public void CountAllStars () {
		// Keys run from "b01l01stars" to "b01l90stars", and a missing key counts as 0. Each
		// section is the running sum at its last level minus the earlier sections. For example, a
		// running sum of 25 at level 20 and 41 at level 40 gives section2Stars = 16.
		for(int i=1; i <= 90; i++){
			if(i <= 9)
				totalStars = totalStars + PlayerPrefs.GetInt("b01l0" + i + "stars", 0);
			else
				totalStars = totalStars + PlayerPrefs.GetInt("b01l" + i + "stars", 0);

			if(i == 20)
				section1Stars = totalStars;
			if(i == 40)
				section2Stars = totalStars - section1Stars;
			if(i == 60)
				section3Stars = totalStars - section1Stars - section2Stars;
			if(i == 80)
				section4Stars = totalStars - section1Stars - section2Stars - section3Stars;
			if(i == 90)
				section5Stars = totalStars - section1Stars - section2Stars - section3Stars - section4Stars;
		}

		PlayerPrefs.SetInt("totalStars", totalStars);

		starsTotalCollectedText.Text = "" + totalStars;

		// A section's next level is unlocked only when highestLevel is exactly that section's last
		// level and enough stars exist; for example, highestLevel 20 with 30 stars stores 21. The
		// field itself keeps its old value, but SelectionMade reads the pref, so the new level is
		// playable in this session.
		if(highestLevel == 20 && totalStars >= 30)
			PlayerPrefs.SetInt("highestLevel", highestLevel+1);
		if(highestLevel == 40 && totalStars >= 60)
			PlayerPrefs.SetInt("highestLevel", highestLevel+1);
		if(highestLevel == 60 && totalStars >= 90)
			PlayerPrefs.SetInt("highestLevel", highestLevel+1);
		if(highestLevel == 80 && totalStars >= 120)
			PlayerPrefs.SetInt("highestLevel", highestLevel+1);


		// The section maximums assume 3 stars per level: 20 levels give 60 and section five's 10
		// levels give 30.
		section1StarsText.Text = "SECTION\nONE\n" + section1Stars + "/60";
		section2StarsText.Text = "SECTION\nTWO\n" + section2Stars + "/60";
		section3StarsText.Text = "SECTION\nTHREE\n" + section3Stars + "/60";
		section4StarsText.Text = "SECTION\nFOUR\n" + section4Stars + "/60";
		section5StarsText.Text = "SECTION\nFIVE\n" + section5Stars + "/30";

		// Ranks go in bands of 30 stars up to 240, then in narrower bands. For example, 45 stars
		// gives "ROBOT FODDER" and 260 gives "ROBOTS FEAR THIS HERO!!".
		if(totalStars < 31)
			playerRankText.Text = "RED SHIRT";
		else if(totalStars < 61)
			playerRankText.Text = "ROBOT\nFODDER";
		else if(totalStars < 91)
			playerRankText.Text = "LASER BAIT";
		else if(totalStars < 121)
			playerRankText.Text = "DIAMOND IN\nTHE ROUGH";
		else if(totalStars < 151)
			playerRankText.Text = "HERO IN\nTRAINING";
		else if(totalStars < 181)
			playerRankText.Text = "UP & COMING\nHERO";
		else if(totalStars < 211)
			playerRankText.Text = "THE HUMBLE\nHERO";
		else if(totalStars < 241)
			playerRankText.Text = "ONE EXTREME\nHERO";
		else if(totalStars < 256)
			playerRankText.Text = "UNSTOPPABLE\nHERO!";
		else if(totalStars < 270)
			playerRankText.Text = "ROBOTS FEAR\nTHIS HERO!!";
		else
			playerRankText.Text = "GREATEST\nHERO EVER!!!";
	}

	//update all tiles - just not the cutscene tiles!
	public void UpdateStars () {
		// Page 5 uses only tiles 1-10.
		int localMax = 21;

		if(levelPage == 5){
			localMax = 11;
		}

		for(int i=1; i < localMax; i++){
			// Only page 1 can have single-digit level numbers, so only it gets the zero pad: page
			// 1 tile 4 sends "b01l04", while page 3 tile 4 sends "b01l44".
			if(i <= 9  && levelPage == 1)
				selectionTiles[i].SendMessage("UpdateStars", "b01l0" + (i+ (20*(levelPage - 1))));
			else
				selectionTiles[i].SendMessage("UpdateStars", "b01l"  + (i+ (20*(levelPage - 1))));

			//have i always go from 1-20!  (visually) using id to override
			selectionTiles[i].SendMessage("UpdateNumber",  (i+ (20*(levelPage - 1))));
		}
	}

	// Update is called once per frame
	public void Update () {
		if(inputActive){
			// Escape passes this object to the quit menu and stops input here until it is
			// re-enabled.
			if(Input.GetKeyDown (KeyCode.Escape) && Time.time > delay){
				audio.PlayOneShot(menuMove);
				inputActive = false;
				quitMenu.SetActiveRecursively(true);
				quitMenu.SendMessage("StartMenu", this.gameObject);
			}
		
			// Button 0 selects, and the latch blocks a second SelectionMade until a frame arrives
			// without the press.
			if((Input.GetKeyDown (KeyCode.JoystickButton0)) && Time.time > delay)
			{
				if(!buttonPressed)
				{
					buttonPressed = true;
					SelectionMade();
				}
			}
			else
				buttonPressed = false;
		
			// Button 1 returns to the main menu scene; its else branch also clears buttonPressed.
			if((Input.GetKeyDown (KeyCode.JoystickButton1)) && Time.time > delay)
			{
				audio.PlayOneShot(menuMove);
				inputActive = false;
				StartCoroutine(LoadLevel("mainMenu"));
			}
			else
				buttonPressed = false;
		
			// Up, down, left and right become directions 1, 2, 3 and 4 of UpdateSelection. Stick
			// and d-pad axes are combined, and each direction stays latched until its axis leaves
			// that side.
			if( (Input.GetAxis("Vertical") > 0 || Input.GetAxis("DPadUD") > 0) && Time.time > delay)
			{
				if(!upPressed)
				{
					upPressed = true;
					UpdateSelection(1);
				}
			}
			else
				upPressed = false;

			if( (Input.GetAxis("Vertical") < 0 || Input.GetAxis("DPadUD") < 0) && Time.time > delay)
			{
				if( !downPressed)
				{
					downPressed = true;
					UpdateSelection(2);
				}
			}
			else
				downPressed = false;

			if( (Input.GetAxis("Horizontal") < 0 || Input.GetAxis("DPadLR") < 0) && Time.time > delay)
			{
				if( !leftPressed)
				{
					leftPressed = true;				
					UpdateSelection(3);
				}
			}
			else
				leftPressed = false;

			if( (Input.GetAxis("Horizontal") > 0 || Input.GetAxis("DPadLR") > 0) && Time.time > delay)
			{
				if(!rightPressed)
				{
					rightPressed = true;				
					UpdateSelection(4);
				}
			}
			else
				rightPressed = false;
		}
	}
	
	public void UpdateSelection(int direction) {
		audio.PlayOneShot(menuMove);

		switch(direction){
		// Up moves back one row (5 tiles) and wraps to the bottom: tile 3 gives -2 and then 18, or
		// 8 on page 5. It does nothing while an arrow or a cutscene tile has focus.
		case 1:
			if(previousGroupTileActive || nextGroupTileActive || startingCutsceneTileActive || winningCutsceneTileActive)
				break;
			previousActiveTile = currentActiveTile;
			currentActiveTile = currentActiveTile - 5;

			//make circular movement
			if(currentActiveTile < 1){
				currentActiveTile = currentActiveTile + 20;
				//fix top for levels 11-20
				if(levelPage == 5)
					currentActiveTile = currentActiveTile - 10;
			}

			UpdateActiveTile();
			break;
		// Down moves forward one row and wraps to the top: tile 18 gives 23 and then 3, and on
		// page 5 tile 8 gives 13 and then 3.
		case 2:
			if(previousGroupTileActive || nextGroupTileActive || startingCutsceneTileActive || winningCutsceneTileActive)
				break;
			previousActiveTile = currentActiveTile;
			currentActiveTile = currentActiveTile + 5;

			//make circular movement
			if(levelPage == 5){
				if(currentActiveTile > 10)
					currentActiveTile = currentActiveTile - 10;
			}
			else{
				if(currentActiveTile > 20)
					currentActiveTile = currentActiveTile - 20;
			}

			UpdateActiveTile();
			break;
		case 3:
			// On the cutscene page, left moves focus from next arrow to winning cutscene, then to
			// starting cutscene, then to previous arrow, and from previous arrow back to next
			// arrow.
			if(levelPage == 0){
				if(winningCutsceneTileActive){
					startingCutsceneTileActive = true;
					winningCutsceneTileActive = false;
					startingCutsceneTile.SendMessage("StartFlashing");
					winningCutsceneTile.SendMessage("StopFlashing");
				}
				else if(startingCutsceneTileActive){
					startingCutsceneTileActive = false;
					startingCutsceneTile.SendMessage("StopFlashing");
					previousGroupTileActive = true;
					previousGroupTile.SendMessage("StartFlashing");
				}
				else if(nextGroupTileActive){
					winningCutsceneTileActive = true;
					winningCutsceneTile.SendMessage("StartFlashing");
					nextGroupTileActive = false;
					nextGroupTile.SendMessage("StopFlashing");		
				}
				else if(previousGroupTileActive){
					previousGroupTileActive = false;
					nextGroupTileActive = true;
					previousGroupTile.SendMessage("StopFlashing");
					nextGroupTile.SendMessage("StartFlashing");		
				}
			}
			else{
				// Left-column tiles 1, 6, 11 and 16 move onto the previous arrow (0), and the tile
				// is remembered so focus can come back to it.
				switch(currentActiveTile){
				case 1:
				case 6:
				case 11:
				case 16:
					previousActiveTile = currentActiveTile;
					currentActiveTile = 0;
					previousGroupTileActive = true;
					UpdateActiveTile();
					break;
				// Left from the previous arrow wraps to the next arrow. Adding 4 turns the
				// remembered left-column tile into the right end of the same row (for example, 6
				// becomes 10), so a further left lands there.
				case 0:
					previousActiveTile = previousActiveTile + 4;
					currentActiveTile = 21;
					previousGroupTileActive = false;
					nextGroupTileActive = true;
					UpdateActiveTile();
					break;
				// Left from the next arrow returns focus to the remembered tile.
				case 21:
					currentActiveTile = previousActiveTile;
					nextGroupTileActive = false;
					previousGroupTileActive = false;
					UpdateActiveTile();
					break;
				default:
					previousActiveTile = currentActiveTile;
					currentActiveTile = currentActiveTile - 1;
					UpdateActiveTile();
					break;
				}
			}
			break;
		case 4:
			// Right cycles the other way: previous arrow, starting cutscene, winning cutscene,
			// next arrow, then back to the previous arrow.
			if(levelPage == 0){
				if(startingCutsceneTileActive){
					startingCutsceneTileActive = false;
					winningCutsceneTileActive = true;
					startingCutsceneTile.SendMessage("StopFlashing");
					winningCutsceneTile.SendMessage("StartFlashing");
				}
				else if(winningCutsceneTileActive){
					winningCutsceneTileActive = false;
					winningCutsceneTile.SendMessage("StopFlashing");
					nextGroupTileActive = true;
					nextGroupTile.SendMessage("StartFlashing");		
				}		
				else if(previousGroupTileActive){
					startingCutsceneTileActive = true;
					startingCutsceneTile.SendMessage("StartFlashing");
					previousGroupTileActive = false;
					previousGroupTile.SendMessage("StopFlashing");
				}
				else if(nextGroupTileActive){
					previousGroupTileActive = true;
					nextGroupTileActive = false;
					previousGroupTile.SendMessage("StartFlashing");
					nextGroupTile.SendMessage("StopFlashing");		
				}
			}
			else{
				// Right-column tiles 5, 10, 15 and 20 move onto the next arrow.
				switch(currentActiveTile){
				case 5:
				case 10:
				case 15:
				case 20:
					previousActiveTile = currentActiveTile;
					currentActiveTile = 21;
					nextGroupTileActive = true;
					UpdateActiveTile();
					break;
				case 0:
					currentActiveTile = previousActiveTile;
					previousGroupTileActive = false;
					nextGroupTileActive = false;
					UpdateActiveTile();
					break;
				// Right from the next arrow wraps to the previous arrow, and subtracting 4 maps
				// the remembered tile to the left end of its row (for example, 10 becomes 6).
				case 21:
					previousActiveTile = previousActiveTile - 4;
					currentActiveTile = 0;
					nextGroupTileActive = false;
					previousGroupTileActive = true;
					UpdateActiveTile();
					break;
				default:
					previousActiveTile = currentActiveTile;
					currentActiveTile = currentActiveTile + 1;
					UpdateActiveTile();
					break;
				}
			}
			break;
		}
	}

	//code depends on levelPage!!
	public void PerformStarsCheck () {
		// Pages 2 to 5 show a lock message until 30, 60, 90 or 120 stars are held; page 0 and page
		// 1 never show it. Whether a level can actually be selected depends on the highestLevel
		// pref in SelectionMade.
		switch(levelPage){
		case 0:
		case 1:
			starsNeededObject.active = false;
			break;
		case 2:
			if(totalStars < 30){
				starsNeededObject.active = true;
				starsNeededText.Text = "NEED 30\nSTARS TO\nUNLOCK!";
			}
			else{
				starsNeededObject.active = false;
			}
			break;
		case 3:
			if(totalStars < 60){
				starsNeededObject.active = true;
				starsNeededText.Text = "NEED 60\nSTARS TO\nUNLOCK!";
			}
			else{
				starsNeededObject.active = false;
			}
			break;
		case 4:
			if(totalStars < 90){
				starsNeededObject.active = true;
				starsNeededText.Text = "NEED 90\nSTARS TO\nUNLOCK!";
			}
			else{
				starsNeededObject.active = false;
			}
			break;
		case 5:
			if(totalStars < 120){
				starsNeededObject.active = true;
				starsNeededText.Text = "NEED 120\nSTARS TO\nUNLOCK!";
			}
			else{
				starsNeededObject.active = false;
			}
			break;
		}

	}

	//works for the cutscene page as well
	public void UpdateActiveTile () {
		// When an arrow has focus, the tile that was focused stops flashing and only that arrow
		// flashes. Page 0 has no level tiles, so no tile is touched there.
		if(previousGroupTileActive){
			if(levelPage != 0)
				selectionTiles[previousActiveTile].SendMessage("StopFlashing");

			nextGroupTile.SendMessage("StopFlashing");
			previousGroupTile.SendMessage("StartFlashing");
		}
		else if(nextGroupTileActive){
			if(levelPage != 0)
				selectionTiles[previousActiveTile].SendMessage("StopFlashing");
			
			previousGroupTile.SendMessage("StopFlashing");
			nextGroupTile.SendMessage("StartFlashing");	
		}
		else{
			previousGroupTile.SendMessage("StopFlashing");	
			nextGroupTile.SendMessage("StopFlashing");										

			if(levelPage == 0)
				return;
			
			// Stop must come before start because, when focus returns from an arrow, the previous
			// and current tiles are the same; the reverse order would leave that tile dark.
			selectionTiles[previousActiveTile].SendMessage("StopFlashing");
			selectionTiles[currentActiveTile].SendMessage("StartFlashing");		
		}
	}
	
	public void SelectionMade () {
		// The previous arrow moves back one page: page 1 goes to cutscene page 0, and page 0 wraps
		// to page 5.
		if(previousGroupTileActive){
			audio.PlayOneShot(menuMove);

			levelPage = levelPage - 1;

			if(levelPage == 0){
				levelGroup.SetActiveRecursively(false);
				cutscenesGroup.SetActiveRecursively(true);
				startingCutsceneTileActive = false;
				winningCutsceneTileActive = false;
				startingCutsceneTile.SendMessage("StopFlashing");
				winningCutsceneTile.SendMessage("StopFlashing");

				// The winning cutscene stays locked unless the highestLevel read in Awake is above
				// 90.
				if(highestLevel > 90)
					winningVidLock.active = false;
				else
					winningVidLock.active = true;
			}
			else if(levelPage == -1){
				levelGroup.SetActiveRecursively(true);
				cutscenesGroup.SetActiveRecursively(false);
				levelPage = 5;
			}

			Vector3 position;
			Vector3 scale;

			// Page 0 shortens the background. Page 5 shifts levels 1-10 down, shortens the
			// background and hides the second ten tiles. Pages 1-4 restore the full layout.
			switch(levelPage){
			case 0:
				scale = levelsBG.transform.localScale;
				scale.y = 0.7f;
				levelsBG.transform.localScale = scale;
				break;
			case 5:
				position = levels1To10.transform.localPosition;
				position.y = -.9f;
				levels1To10.transform.localPosition = position;
				scale = levelsBG.transform.localScale;
				scale.y = 0.7f;
				levelsBG.transform.localScale = scale;
				levels11To20.SetActiveRecursively(false);
				// The remembered tile is folded into tiles 1-10 so that focus returns to a visible
				// tile: 16 or 11 becomes 6, and 20 or 15 becomes 10.
				if(previousActiveTile > 15)
					previousActiveTile = previousActiveTile - 10;
				if(previousActiveTile > 10)
					previousActiveTile = previousActiveTile - 5;
				break;
			default:
				position = levels1To10.transform.localPosition;
				position.y = 0;
				levels1To10.transform.localPosition = position;
				scale = levelsBG.transform.localScale;
				scale.y = 0.885f;
				levelsBG.transform.localScale = scale;
				levels11To20.SetActiveRecursively(true);
				break;
			}

			// Focus stays on the arrow that was pressed, so repeated presses keep changing pages;
			// tile stars are refreshed only on level pages.
			UpdateActiveTile();

			if(levelPage != 0)
				UpdateStars();

			UpdatePointer();
			PerformStarsCheck();
		}
		else if(nextGroupTileActive){
			audio.PlayOneShot(menuMove);

			levelPage = levelPage + 1;

			print("levelPage:" + levelPage);

			if(levelPage == 6){
				print("here");

				levelGroup.SetActiveRecursively(false);
				cutscenesGroup.SetActiveRecursively(true);
				levelPage = 0;
				startingCutsceneTileActive = false;
				winningCutsceneTileActive = false;
				startingCutsceneTile.SendMessage("StopFlashing");
				winningCutsceneTile.SendMessage("StopFlashing");
			}
			else if(levelPage == 1){
				print("here");	

				levelGroup.SetActiveRecursively(true);
				cutscenesGroup.SetActiveRecursively(false);
			}

			Vector3 position;
			Vector3 scale;

			switch(levelPage){
			case 0:
				print("here");
				scale = levelsBG.transform.localScale;
				scale.y = 0.7f;
				levelsBG.transform.localScale = scale;
				break;
			case 5:
				print("here");
				position = levels1To10.transform.localPosition;
				position.y = -.9f;
				levels1To10.transform.localPosition = position;
				scale = levelsBG.transform.localScale;
				scale.y = 0.7f;
				levelsBG.transform.localScale = scale;
				levels11To20.SetActiveRecursively(false);
				if(previousActiveTile > 15)
					previousActiveTile = previousActiveTile - 10;
				if(previousActiveTile > 10)
					previousActiveTile = previousActiveTile - 5;
				break;
			default:
				print("here");
				position = levels1To10.transform.localPosition;
				position.y = 0;
				levels1To10.transform.localPosition = position;
				scale = levelsBG.transform.localScale;
				scale.y = 0.885f;
				levelsBG.transform.localScale = scale;
				levels11To20.SetActiveRecursively(true);
				break;
			}

			UpdateActiveTile();

			if(levelPage != 0)
				UpdateStars();

			UpdatePointer();
			PerformStarsCheck();
			print("moving on");
		}
		else if(startingCutsceneTileActive){	
			audio.PlayOneShot(menuSelect);
			inputActive = false;
			StartCoroutine(LoadLevel("intro"));
		}
		else if(winningCutsceneTileActive){	
			// Unless more than 90 levels are unlocked, selecting the winning cutscene does
			// nothing.
			if(highestLevel > 90){
				inputActive = false;
				StartCoroutine(LoadLevel("outro"));
			}
		}
		else if((currentActiveTile + ((levelPage - 1) * 20)) <= (PlayerPrefs.GetInt("highestLevel",1)) && inputActive){
			inputActive = false;
			audio.PlayOneShot(menuSelect);

			// Saving the tile and page lets Awake restore this focus the next time the menu loads.
			PlayerPrefs.SetInt("currentActiveTile", currentActiveTile);
			PlayerPrefs.SetInt("currentLevelPage", levelPage);

			//don't forget to offset by page!
			if(currentActiveTile <= 9 && levelPage == 1)
				PlayNewLevel("b01l0" + (currentActiveTile + (20*(levelPage-1))));
			else
				PlayNewLevel("b01l" + (currentActiveTile + (20*(levelPage-1))));
		}
	}

	public void PlayNewLevel(string currentLevel) {
		print ("curr level:" + currentLevel);

		PlayerPrefs.SetFloat("currentZoom", 0.1f);

		PlayerPrefs.SetString("editorInUse", "false");
		levelData.playingCustomLevel = false;

		iTween.Destructor();

		// "-1" is returned when the level key is absent; in that case nothing loads and input is
		// re-enabled.
		if(PlayerPrefs.GetString(currentLevel, "-1") != "-1"){
			PlayerPrefs.SetString("currentLevel", currentLevel);

			// The solution is read from the level key with an "s_" prefix, or is empty if that key
			// is absent.
			PlayerPrefs.SetString("solution", PlayerPrefs.GetString("s_" + currentLevel, ""));

			levelData.currentLevel = currentLevel;
			
			// The saved level is comma-separated integers read in order x (0-22), then y (0-8),
			// then 5 values per cell, 1035 values in all. Each value runs from valueStart to the
			// next comma or the string's end, and any values after the 1035th are ignored.
			string levelString = PlayerPrefs.GetString(currentLevel);
			int valueStart = 0;
			int commaIndex = 0;
			for(int j = 0; j < maxX; j++){
				for (int i = 0; i < maxY; i++){
					for(int k = 0; k < 5; k++){
						//find the index of the comma corresponding to the start of the tileData[][][]
						while(commaIndex < levelString.Length && levelString.Substring(commaIndex , 1) != ","){
							commaIndex ++;
						}
						
						levelData.tileData[j,i,k] = int.Parse(levelString.Substring(valueStart , commaIndex - valueStart));
						
						// This steps past the comma so the next value starts after it.
						commaIndex = commaIndex + 1;
						valueStart = commaIndex;
					}
				}
			}
			StartCoroutine(LoadLevel("testLevel"));
		}
		else {
			print("LOAD FAILED!");
			inputActive = true;
		}
	}

	public IEnumerator LoadLevel (string scene) {
		// Each frame shows the progress as a rounded percentage (0.456 displays "46%") until the
		// load finishes.
		AsyncOperation async = Application.LoadLevelAsync(scene);
		
		loadingText.SetActiveRecursively(true);

		while (!async.isDone) {
			loadingPercentText.Text = "" + Mathf.RoundToInt(async.progress*100) + "%";
			yield return null;
		}
	}

	//indexes are different from the other page
	public void UpdatePointer() {
		// All five pointers are hidden first, then the current page's pointer is shown; page 0
		// shows none.
		section1Pointer.SetActiveRecursively(false);
		section2Pointer.SetActiveRecursively(false);
		section3Pointer.SetActiveRecursively(false);
		section4Pointer.SetActiveRecursively(false);
		section5Pointer.SetActiveRecursively(false);

		switch(levelPage){
		case 1:
			section1Pointer.SetActiveRecursively(true);
			break;
		case 2:
			section2Pointer.SetActiveRecursively(true);
			break;
		case 3:
			section3Pointer.SetActiveRecursively(true);					
			break;
		case 4:		
			section4Pointer.SetActiveRecursively(true);					
			break;
		case 5:		
			section5Pointer.SetActiveRecursively(true);					
			break;
		}
	}
	
	/// <summary>
	/// Like ReturningNow, this only sets inputActive, which resumes input handling in Update.
	/// </summary>
	public void MakeInputActive() {
		inputActive = true;
	}

	public void ReturningNow() {
		inputActive = true;
	}

}
