/*
 * Runs a two-item options menu (music on/off and credits) from stick, D-pad and joystick buttons.
 * StartMenu reads the saved music volume, sets the label and selects the first item. Update moves
 * the selection once per stick push, calls SelectionMade on button 0 and hands control back to the
 * main menu on button 1. FixedUpdate pulses the size of the selected item. Input is ignored while
 * quitMenu is active.
 */
using System;
using UnityEngine;

[Serializable]
public class optionsMenu : MonoBehaviour {
	public int selection;
	public float newVal;
	public SpriteText musicText;
	public GameObject musicOnOffObject;
	public SpriteText musicOnOffText;
	public GameObject creditsObject;
	/// <summary>
	/// These flags latch a stick push, so holding the stick moves the selection only once until it
	/// returns to neutral.
	/// </summary>
	public bool joystickUp;
	public bool joystickDown;
	public float musicSetting;
	public GameObject musicObject;
	public GameObject mainMenu;
	public GameObject creditsMenu;
	public AudioClip menuMove;
	public AudioClip menuSelect;
	public GameObject quitMenu;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (!quitMenu.active) {
			if (Input.GetAxis("Vertical") > 0 || Input.GetAxis("DPadUD") > 0) {
				if (!joystickUp) {
					audio.PlayOneShot(menuMove);
					joystickUp = true;
					selection--;
					// Selection runs from 1 to 2; stepping up from 1 gives 0, which wraps to 2.
					if (selection == 0) {
						selection = 2;
					}
					// Both items go back to base scale so the one just left stops at normal size
					// rather than wherever FixedUpdate's pulse left it.
					musicOnOffObject.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
					creditsObject.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
				}
			} else {
				joystickUp = false;
			}
			if (Input.GetAxis("Vertical") < 0 || Input.GetAxis("DPadUD") < 0) {
				if (!joystickDown) {
					audio.PlayOneShot(menuMove);
					joystickDown = true;
					selection++;
					if (selection == 3) {
						selection = 1;
					}
					musicOnOffObject.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
					creditsObject.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
				}
			} else {
				joystickDown = false;
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton0)) {
				SelectionMade();
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton1)) {
				audio.PlayOneShot(menuMove);
				mainMenu.SendMessage("MakeMenuActive");
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public virtual void FixedUpdate ()
	{
		// newVal swings between -0.2 and 0.2, so the selected item scales between 1.7 and 2.1.
		newVal = Mathf.Sin(Time.time * 10) * 0.2f;
		switch (selection) {
			case 1:
				musicOnOffObject.transform.localScale = new Vector3(1.9f + newVal, 1.9f + newVal, 1.9f + newVal);
				break;
			case 2:
				creditsObject.transform.localScale = new Vector3(1.9f + newVal, 1.9f + newVal, 1.9f + newVal);
				break;
		}
	}
	
	public virtual void StartMenu ()
	{
		// With no saved value this gives 0.5, so the label starts as MUSIC ON.
		musicSetting = PlayerPrefs.GetFloat("musicVolume", 0.5f);
		if (musicSetting > 0) {
			musicOnOffText.Text = "MUSIC ON";
		} else {
			musicOnOffText.Text = "MUSIC OFF";
		}
		selection = 1;
		musicOnOffObject.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
		creditsObject.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
		joystickUp = false;
		joystickDown = false;
	}
	
	public virtual void SelectionMade ()
	{
		audio.PlayOneShot(menuSelect);
		switch (selection) {
			case 1:
				// Music toggles between 0 and 0.5, and the stored value is what StartMenu reads
				// next time.
				if (musicSetting == 0) {
					musicSetting = 0.5f;
					musicObject.audio.volume = musicSetting;
					musicOnOffText.Text = "MUSIC ON";
				} else {
					musicSetting = 0;
					musicObject.audio.volume = musicSetting;
					musicOnOffText.Text = "MUSIC OFF";
				}
				PlayerPrefs.SetFloat("musicVolume", musicSetting);
				break;
			case 2:
				creditsMenu.SetActiveRecursively(true);
				gameObject.SetActiveRecursively(false);
				break;
		}
	}
	
	public virtual void Main ()
	{
	}
	
}
