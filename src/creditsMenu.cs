using System;
using UnityEngine;

// The credits, opened from the options: JoystickButton1 closes them and opens the options again.
[Serializable]
public class creditsMenu : MonoBehaviour {
	public GameObject optionsMenu;
	public AudioClip menuMove;
	
	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.JoystickButton1)) {
			audio.PlayOneShot(menuMove);
			optionsMenu.SetActiveRecursively(true);
			optionsMenu.SendMessage("StartMenu");
			gameObject.SetActiveRecursively(false);
		}
	}
}
