using UnityEngine;
using System.Collections;

// The player on the title screen: mainMenu starts the climb and sends ClimbNow; once the climb
// has played the level select loads.
[System.Serializable]
public class titlePlayer : MonoBehaviour {

	// mainMenuClimb plays first, then the queued "climbing" loop the given number of times.
	public virtual IEnumerator ClimbNow(int climbs){
		float delay = Time.time + animation["mainMenuClimb"].length + climbs * animation["climbing"].length;
		while(delay > Time.time) yield return null;

		Application.LoadLevel("loader");
	}
}
