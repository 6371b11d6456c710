using UnityEngine;

// The quit prompt: JoystickButton0 quits the game, JoystickButton1 closes the prompt and hands
// input back to the menu that opened it.
[System.Serializable]
public class quitMenu : MonoBehaviour {
	private GameObject caller;
	public AudioClip menuMove;
	public AudioClip menuSelect;

	// The caller is the menu that opened the prompt; it gets ReturningNow when the prompt closes.
	public virtual void StartMenu(GameObject caller){
		this.caller = caller;
	}

	public virtual void Update () {
		if (Input.GetKeyDown (KeyCode.JoystickButton0) ){
			audio.PlayOneShot(menuSelect);
			Application.Quit();
		}
		if (Input.GetKeyDown (KeyCode.JoystickButton1) ){
			audio.PlayOneShot(menuMove);
			caller.SendMessage("ReturningNow");
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
