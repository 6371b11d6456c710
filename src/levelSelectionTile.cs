using UnityEngine;

// A tile of the level select: shows its level's number and the stars won on it; the tile under
// the cursor flashes. The group and cutscene tiles only flash.
[System.Serializable]
public class levelSelectionTile : MonoBehaviour {
	public SpriteText numberText;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public bool flashing;

	// A level gives up to three stars, saved under "<level id>stars".
	public virtual void UpdateStars(string levelId){
		int stars = PlayerPrefs.GetInt(levelId + "stars", 0);
		star1.active = stars >= 1;
		star2.active = stars >= 2;
		star3.active = stars >= 3;
	}

	public virtual void UpdateNumber(int number){
		numberText.Text = "" + number;
	}

	public virtual void StartFlashing(){
		flashing = true;
	}

	public virtual void StopFlashing(){
		flashing = false;
		renderer.enabled = true;
	}

	public virtual void Update(){
		// On and off about five times a second.
		if(flashing)
			renderer.enabled = Mathf.Sin(Time.time * 30) > 0;
	}
}
