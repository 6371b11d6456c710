/*
 * Runs a three-item pause menu driven by stick, D-pad, arrow keys and joystick buttons. Update
 * moves the selection through 1 to 3 with wrap-around, FixedUpdate pulses the scale of the
 * selected item, and button 0 hands the choice to SelectionMade, which hides the menu and loads a
 * scene through touchInputScript. Button 1 resumes play through gc. StartMenu resets the highlight
 * and selection and turns off gc input, so it belongs at each showing of the menu.
 */
using UnityEngine;

[System.Serializable]
public class inGameMenu : MonoBehaviour {
	public int selection;
	public float newVal;
	
	public GameObject restartLevelObject;
	public GameObject showSolutionObject;
	public GameObject levelMenuObject;
	public bool joystickUp;
	public bool joystickDown;
	public touchInput touchInputScript;
	public gc gc;
	public GameObject quitMenu;
	public AudioClip menuMove;
	public AudioClip menuSelect;

	// Use this for initialization
	public virtual void Start () {
		// A selection left at 0 in the inspector falls back to the first item.
		if(selection==0)selection=1;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (Input.GetAxis ("Vertical")>0 || Input.GetAxis("DPadUD")>0 || Input.GetKeyDown ("up") ) {
			// The flag makes a held stick move the selection once; it clears only on a frame with
			// no up input.
			if(joystickUp==false){
				audio.PlayOneShot(menuMove);
				joystickUp=true;
				selection-=1;
				// Wraps upward: from item 1 the selection drops to 0 and then becomes 3.
				if(selection==0){
					selection=3;
				}
				// All three items return to base scale so the item no longer selected stops
				// pulsing.
				restartLevelObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
				showSolutionObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
				levelMenuObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
			}
		} else {
			joystickUp=false;
		}
		if (Input.GetAxis ("Vertical")<0 || Input.GetAxis("DPadUD")<0 || Input.GetKeyDown ("down") ) {
			if(joystickDown==false){
				audio.PlayOneShot(menuMove);
				joystickDown=true;
				selection+=1;
				if(selection==4){
					selection=1;
				}
				restartLevelObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
				showSolutionObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
				levelMenuObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
			}
		} else {
			joystickDown=false;
		}
		if (Input.GetKeyDown (KeyCode.JoystickButton0) ){
			audio.PlayOneShot(menuSelect);
			SelectionMade();
		}
		if (Input.GetKeyDown (KeyCode.JoystickButton1) ){
			gc.inputActive=true;
			gc.canAdvance=true;
			this.gc.UnpauseGameplay();
			this.audio.PlayOneShot(menuMove);
			this.gameObject.SetActiveRecursively(false);
		}
	}
	
	public virtual void FixedUpdate () {
		// The offset swings between -0.005 and 0.005, so the selected item scales between 0.095
		// and 0.105.
		newVal= Mathf.Sin(Time.time * 10) * 0.005f;
		
		switch(selection){
		case 1:
			restartLevelObject.transform.localScale=new Vector3(0.1f+newVal,0.1f+newVal,0.1f+newVal);
		break;
		case 2:
			showSolutionObject.transform.localScale=new Vector3(0.1f+newVal,0.1f+newVal,0.1f+newVal);
		break;
		case 3:
			levelMenuObject.transform.localScale=new Vector3(0.1f+newVal,0.1f+newVal,0.1f+newVal);
		break;
		}
	}
	
	public virtual void StartMenu(){
		gc.inputActive=false;
		selection=1;
		restartLevelObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
		showSolutionObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
		levelMenuObject.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
		joystickUp=false;
		joystickDown=false;
	}
	
	public virtual void SelectionMade(){
		switch(selection){
		case 1:
			this.gameObject.SetActiveRecursively(false);
			// The coroutine is started on touchInputScript because this object was just
			// deactivated and could not run one itself.
			touchInputScript.StartCoroutine(touchInputScript.LoadLevel("testLevel"));
		break;
		case 2:
			// Option 2 differs from option 1 only by setting playSolution to 1 before reloading
			// testLevel.
			PlayerPrefs.SetInt("playSolution",1);
			this.gameObject.SetActiveRecursively(false);
			touchInputScript.StartCoroutine(touchInputScript.LoadLevel("testLevel"));
		break;
		case 3:
			this.gameObject.SetActiveRecursively(false);
			touchInputScript.StartCoroutine(touchInputScript.LoadLevel("loader"));
		break;
		}
	}
}
