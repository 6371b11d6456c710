/*
 * Runs the title menu: Start fades the camera in, slides it in from the side and starts the music,
 * then Update reads keyboard and pad input to toggle between play and options, pulse the chosen
 * button and open the quit or options menu. menuActive gates navigation, selection and the pulse;
 * it is cleared when control passes elsewhere and set again only by MakeMenuActive or
 * ReturningNow, which this class never calls itself.
 */
using UnityEngine;
using System.Collections;

public class mainMenu : MonoBehaviour
{

 	
	public GameObject playButton;
	public GameObject optionsButton;				
	public float newVal;
	public string selection;
	/// <summary>
	/// Input is ignored until this time, 0.75 seconds after Start, while the intro plays.
	/// </summary>
	public float delayInput;
	public GameObject logo;
	
	public GameObject cameraObject;
	public Camera theCamera;
	
	public GameObject music;
	
	public GameObject player;
	public GameObject playerShadow;
	
	public bool menuActive;


	/// <summary>
	/// Held flags make each stick or pad push count once rather than every frame.
	/// </summary>
	public bool upPressed;
	public bool downPressed;
	
	public GameObject quitMenu;
	public GameObject optionsMenu;

	public GameObject musicObject;
	
	public AudioClip menuMove;
	public AudioClip menuSelect;
	
	
	
	
		
//END OF VARIABLES
		
	void Start ()
	{
	
		delayInput = Time.time + 0.75f;
	
		menuActive = true;
	
		selection = "play";
	
		upPressed = false;
		downPressed = false;
	
	
		iTween.CameraFadeAdd();
	
		// The fade's completion calls StartMusic, so music begins once the 0.5 second fade ends.
		iTween.CameraFadeFrom(iTween.Hash("amount", 1.0f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "StartMusic"));

	
		// Camera starts 12 units left in local x; on completion MoveCameraBack eases it to local x
		// 0.
		iTween.MoveFrom(cameraObject, iTween.Hash("x", -12,  "time", 1, "delay", 0.25f, "islocal", true, "easetype", "easeoutsine", "oncompletetarget", gameObject, "oncomplete", "MoveCameraBack"));
		
		musicObject.audio.volume = PlayerPrefs.GetFloat("musicVolume", 0.5f);
	}
	
	
	void MoveCameraBack()
	{
		iTween.MoveTo(cameraObject, iTween.Hash("x", 0, "time", 0.5f,  "islocal", true, "easetype", "easeinoutsine"));
	}

	void StartMusic()
	{
		music.audio.Play();
	}


  	
	void Update ()
	{									
	

		if(Time.time>delayInput)
		{
		
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if(menuActive==true)
				{
					menuActive=false;
									
			  		// Buttons go back to base scale 4 since the pulse stops while the quit menu is
			  		// open.
			  		playButton.transform.localScale = new Vector3(4,4,4);
					optionsButton.transform.localScale = new Vector3(4,4,4);
					
					audio.PlayOneShot(menuMove);
					
					
					quitMenu.SetActiveRecursively(true);
					
		
					quitMenu.SendMessage("StartMenu", gameObject);
					
				}
			}			

			if(Input.GetKeyDown(KeyCode.JoystickButton0))
			{
				if(menuActive==true)
				{					
					if(selection=="play")
					{
						audio.PlayOneShot(menuSelect);
						
						StartCoroutine(PlayerClimbsLadder());

					}
					else if(selection=="options")
					{
						menuActive=false;
						
			  			playButton.transform.localScale = new Vector3(4,4,4);
						optionsButton.transform.localScale = new Vector3(4,4,4);
					
					
						audio.PlayOneShot(menuSelect);
					
						optionsMenu.SetActiveRecursively(true);
					
						optionsMenu.SendMessage("StartMenu");
					}
				}
			}
		
		
		
			// With two choices, up and down both just toggle the selection.
			if((Input.GetAxis("Vertical") > 0 || Input.GetAxis("DPadUD") > 0) && menuActive==true)
			{
				if(upPressed==false)
				{
					upPressed=true;				
					
					SwitchSelection();
				}
			}
			else
			{
				upPressed=false;
			}
			
			
			
			if((Input.GetAxis("Vertical") < 0 || Input.GetAxis("DPadUD") < 0) && menuActive==true)
			{
				if(downPressed==false)
				{
					downPressed=true;				
					
					SwitchSelection();
				}
			}
			else
			{
				downPressed=false;
			}

		}

		
		if(menuActive==true)
		{
			// Offset swings from -0.25 to 0.25, so the chosen button scales from 3.75 to 4.25; at
			// Time.time 0.157, sin(1.57) ≈ 1 gives 4.25.
			newVal = Mathf.Sin(Time.time*10)*0.25f;

			
			if(selection=="play")
			{				
				playButton.transform.localScale = new Vector3(4+newVal, 4+newVal, 4+newVal);
			}
			else if(selection=="options")
			{				
				optionsButton.transform.localScale = new Vector3(4+newVal, 4+newVal, 4+newVal);
			}

		}
		
	}

	void SwitchSelection()
	{
		
		
		audio.PlayOneShot(menuMove);
		
		if(selection=="play")
		{
			selection = "options";
			// The deselected button is no longer written by the pulse, so it is reset to 4 rather
			// than left mid-pulse.
			playButton.transform.localScale = new Vector3(4,4,4);
		}
		else if(selection=="options")
		{
			selection = "play";
			optionsButton.transform.localScale = new Vector3(4,4,4);
		}
	}
	
	IEnumerator PlayerClimbsLadder()
	{
		menuActive = false;
		
		logo.SetActiveRecursively(false);
		
		playButton.SetActiveRecursively(false);
		optionsButton.SetActiveRecursively(false);
	
			
		iTween.MoveTo(cameraObject, iTween.Hash("x", 2.5f,  "time", 1, "islocal", true, "easetype", "easeinoutsine"));
	
	
		float delay = Time.time + 0.5f;
		while(delay > Time.time) yield return null;
		
	
		playerShadow.active=false;
		
	
		player.animation.Play("mainMenuClimb");
		// CompleteOthers holds the climbing loop until mainMenuClimb finishes.
		player.animation.PlayQueued("climbing", QueueMode.CompleteOthers);
		
		player.SendMessage("ClimbNow", 1);

		
	}
	
	void MakeMenuActive()
	{		
		menuActive = true;
	}
	
	void ReturningNow()
	{		
		menuActive = true;
	}
}
