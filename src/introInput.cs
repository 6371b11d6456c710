/*
 * Runs the intro menu: Awake shows scene01 and the first camera position, Start arms input with a
 * one-second guard and restores music volume, and Update forwards button 0 presses as a
 * ButtonPressed message to the scene object chosen by sceneActive. PositionCamera switches which
 * menu object is visible and where the camera sits, and StartLoad loads the loader scene
 * asynchronously while showing its progress.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class introInput : MonoBehaviour {
	public static float delay;
	public static int sceneActive;
	public GameObject scene01;
	public GameObject scene02;
	public GameObject scene03;
	public GameObject loadingText;
	public SpriteText loadingPercentText;
	public GameObject masterCamera;
	public GameObject menu2;
	public GameObject menu3;
	public GameObject musicObject;
	private bool buttonPressed;
	public AudioClip menuMove;
	public AudioClip menuSelect;
	public bool menuActive;

	// Use this for initialization
	public virtual void Awake () {
		PositionCamera(1);
		scene01.SetActiveRecursively(true);
		scene02.SetActiveRecursively(false);
		scene03.SetActiveRecursively(false);
		loadingText.SetActiveRecursively(false);
	}
	
	public virtual void Start () {
		iCadeBinding.setActive(true);
		buttonPressed=false;
		// Button 0 presses up to this time are ignored, so presses during the first second after
		// Start do nothing.
		delay = Time.time + 1;
		sceneActive=1;
		menuActive=true;
		// Music volume comes from player prefs, or 0.5 if none was saved.
		musicObject.audio.volume = PlayerPrefs.GetFloat("musicVolume",0.5f);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(menuActive){
			// Button 11 skips to the loader. StartLoad clears menuActive, so no further press
			// starts another load.
			if (Input.GetKeyDown (KeyCode.JoystickButton11) ){
				StartCoroutine(StartLoad());
			}
			
			if (Input.GetKeyDown (KeyCode.JoystickButton0) ){
				if(Time.time <= delay) { //If time hasn't elapsed delay
				
				}
				else {
					switch(sceneActive){
					case 1:
						this.audio.PlayOneShot(menuMove);
						scene01.SendMessage("ButtonPressed");
					break;
					case 2:
						this.audio.PlayOneShot(menuMove);
						scene02.SendMessage("ButtonPressed");
					break;
					case 3:
						this.audio.PlayOneShot(menuMove);
						scene03.SendMessage("ButtonPressed");
					break;
					}
				}
			}
		}
	}
	
	public virtual void PositionCamera(int thePosition){
		switch(thePosition){
		case 1:
			menu2.SetActiveRecursively(false);
			menu3.SetActiveRecursively(false);
			// Positions 1 and 2 share one camera placement and differ only in whether menu2 is
			// shown; position 3 moves the camera to another point and shows menu3.
			masterCamera.transform.position=new Vector3(0,1,-94.96704f);
			masterCamera.transform.eulerAngles=new Vector3(0,0,0);
		break;
		case 2:
			menu2.SetActiveRecursively(true);
			menu3.SetActiveRecursively(false);
			masterCamera.transform.position=new Vector3(0,1,-94.96704f);
			masterCamera.transform.eulerAngles=new Vector3(0,0,0);
		break;
		case 3:
			menu2.SetActiveRecursively(false);
			menu3.SetActiveRecursively(true);
			masterCamera.transform.position=new Vector3(0,4.670888f,-66);
			masterCamera.transform.eulerAngles=new Vector3(0,0,0);
		break;
		}
	}
	
	public virtual IEnumerator StartLoad(){
		menuActive=false;
		AsyncOperation async = Application.LoadLevelAsync("loader");
		loadingText.SetActiveRecursively(true);
        while (!async.isDone) {
            // Progress is a fraction from 0 to 1, so 0.45 shows as 45%.
            loadingPercentText.Text = Mathf.RoundToInt(async.progress * 100) + "%";
            yield return null;
        }
	}
}
