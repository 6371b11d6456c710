using UnityEngine;

/// <summary>
/// The menu gc shows at the end of a level. Won: next level, replay, level menu. Lost: retry,
/// level menu. It takes input, in the in-game menu's way, once gc lets play advance.
/// </summary>
[System.Serializable]
public class winLoseMenu : MonoBehaviour {
	public GameObject winMenu;
	public GameObject loseMenu;
	public GameObject nextLevelObject;
	public GameObject replayObject;
	public GameObject levelMenuObject;
	public GameObject retryObject;
	public GameObject loseLevelMenuObject;
	public gc gc;
	public AudioClip menuMove;
	public AudioClip menuSelect;
	public int selection;
	public bool won;
	public bool showing;
	public bool joystickUp;
	public bool joystickDown;

	public virtual void Awake () {
		winMenu.SetActiveRecursively(false);
		loseMenu.SetActiveRecursively(false);
	}

	public virtual void ShowWinMenu () {
		won = true;
		winMenu.SetActiveRecursively(true);
		StartMenu();
	}

	public virtual void ShowLoseMenu () {
		won = false;
		loseMenu.SetActiveRecursively(true);
		StartMenu();
	}

	public virtual void StartMenu () {
		showing = true;
		selection = 1;
		joystickUp = false;
		joystickDown = false;
	}

	public virtual GameObject[] Options () {
		if (won) return new GameObject[] { nextLevelObject, replayObject, levelMenuObject };
		return new GameObject[] { retryObject, loseLevelMenuObject };
	}

	public virtual void Update () {
		if (!showing || !gc.canAdvance || !gc.inputActive) return;
		int total = Options().Length;
		if (Input.GetAxis ("Vertical")>0 || Input.GetAxis("DPadUD")>0 || Input.GetKeyDown ("up") ) {
			if(joystickUp==false){
				audio.PlayOneShot(menuMove);
				joystickUp=true;
				selection-=1;
				if(selection==0) selection=total;
			}
		} else {
			joystickUp=false;
		}
		if (Input.GetAxis ("Vertical")<0 || Input.GetAxis("DPadUD")<0 || Input.GetKeyDown ("down") ) {
			if(joystickDown==false){
				audio.PlayOneShot(menuMove);
				joystickDown=true;
				selection+=1;
				if(selection>total) selection=1;
			}
		} else {
			joystickDown=false;
		}
		if (Input.GetKeyDown (KeyCode.JoystickButton0) ){
			audio.PlayOneShot(menuSelect);
			SelectionMade();
		}
	}

	public virtual void FixedUpdate () {
		if (!showing) return;
		// The selected entry pulses around the 0.1 base scale, as in the in-game menu.
		GameObject[] options = Options();
		float newVal = Mathf.Sin(Time.time * 10) * 0.005f;
		for (int n = 0; n < options.Length; n++) {
			float scale = n == selection - 1 ? 0.1f + newVal : 0.1f;
			options[n].transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public virtual void SelectionMade () {
		showing = false;
		gc.inputActive = false;
		GameObject choice = Options()[selection - 1];
		if (choice == nextLevelObject) {
			if (levelData.playingCustomLevel) {
				// PlayNextCustomLevel plays the level after customLevelNumber: levels that need
				// the DLC are passed over (the one just won is played again if all others do).
				int total = levelData.totalUserLevels;
				int from = levelData.customLevelNumber;
				for (int n = 1; n <= total; n++) {
					levelData.customLevelNumber = (from + n - 1) % total;
					if (!userLevelMenu.NeedsDLC(levelData.userLevels[(from + n) % total].levelData)) break;
				}
				gc.PlayNextCustomLevel();
			}
			else gc.PlayNewLevel();
		} else if (choice == levelMenuObject || choice == loseLevelMenuObject) {
			gc.StartCoroutine(gc.LoadLevel("loader"));
		} else {
			gc.StartCoroutine(gc.LoadLevel("testLevel"));
		}
	}
}
