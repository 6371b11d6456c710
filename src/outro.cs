/*
 * Runs a seven-step outro. currentScene counts the steps, and NextScene increments it and calls
 * the matching StartScene method. Steps 1 to 4 each end by scaling a menu in, whose completion
 * sets canAdvance so that button 0 in Update moves on. Step 5 is driven frame by frame in
 * FixedUpdate, step 6 advances when a camera tween completes, and step 7 launches the ship and
 * ends in ReturnToLoader. Timed events use iTween ValueTo tweens with the empty iTweenTimer as
 * pure delays, firing at delay plus time. Button 11, while menuActive, skips straight to the
 * loader.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class outro : MonoBehaviour {
	/// <summary>
	/// Runs from 1 to 7. Values above 7 match no case in NextScene or FixedUpdate, so further calls
	/// only increment it.
	/// </summary>
	public int currentScene;
	
	public GameObject sky;
	public GameObject scene1;
	public GameObject scene2;
	public GameObject mothership;
	
	public Material mothershipMaterial;
	public Material mothershipMaterialDark;
	
	public GameObject cameraObject;
	
	public GameObject menu1;
	public GameObject menu2;
	public GameObject menu3;
	public GameObject menu4;
	
	public GameObject musicObject;
	public GameObject cheersObject;
	
	public bool canAdvance;
	
	/// <summary>
	/// Used only in step 5: 1 turns and walks the player to the tube, and 2 lowers tube and player.
	/// </summary>
	public int playerStatus;
	
	public GameObject player;
	public GameObject tube;
	
	public GameObject loadingObject;
	public SpriteText loadingText;
	
	public AudioClip powerDownSound;
	public AudioClip powerUpSound;
	
	public AudioClip keyboardSound;
	public AudioClip engineSound;
	
	public AudioClip menuMove;
	public AudioClip menuSelect;
	
	/// <summary>
	/// Gates both input and the FixedUpdate animation. It is cleared for good by ReturnToLoader.
	/// </summary>
	public bool menuActive;
	
	public virtual void Start (  ) 
	{
		// This same camera pose is restored in StartScene3 and is the target of StartScene6.
		cameraObject.transform.position = new Vector3(-6.309478f, 0.5122417f, -74.77272f);
		cameraObject.transform.eulerAngles = new Vector3(357.6007f, 11.62122f, 0.3661194f);
		
		canAdvance = false;
		menuActive = true;
		// Reset to 1 so that step 5 begins with the turn-and-walk phase.
		playerStatus = 1;
		
		scene1.SetActiveRecursively(true);
		scene2.SetActiveRecursively(false);
		
		menu1.SetActiveRecursively(false);
		menu2.SetActiveRecursively(false);
		menu3.SetActiveRecursively(false);
		menu4.SetActiveRecursively(false);
		
		currentScene = 1;
		StartScene1(  );
	}
	
	public virtual void Update (  )
	{
		if (menuActive) {
			// Skips the rest of the outro at any step, even mid-transition, since canAdvance is
			// not checked here.
			if (Input.GetKeyDown (KeyCode.JoystickButton11)) {
				audio.PlayOneShot (menuSelect);
				StartCoroutine(ReturnToLoader());
			}
			// canAdvance is false until a menu has finished scaling in, so a button press during a
			// transition is ignored. A key press is read here, once a frame, not in a physics step.
			if( Input.GetKeyDown(KeyCode.JoystickButton0) && canAdvance) {
				audio.PlayOneShot(menuSelect);
				NextScene();
			}
		}
	}
	
	public virtual void FixedUpdate (  ) 
	{
		if (menuActive) {
			switch(currentScene) {
				case 2: // scene 2
					// The offset is Time.time × 0.05 modulo 10, which keeps the value small. At
					// 250 s, 12.5 becomes 2.5.
					sky.renderer.material.SetTextureOffset("_MainTex", new Vector2(Time.time * 0.05f % 10, 0f));
					break;
				case 5: // scene 5
					switch (playerStatus) {
						case 1: // spin player, pan into tube
							// Turns the y angle 12° per step toward 270 and clamps on overshoot.
							// For example, 300 → 288 → 276 → 264, which clamps to 270. At exactly
							// 270 the else branch adds 12 and clamps back, so the angle holds.
							if( player.transform.localEulerAngles.y > 270 ) {
								Vector3 angles = player.transform.localEulerAngles;
								angles.y = angles.y - 12;
								player.transform.localEulerAngles = angles;
								if( player.transform.localEulerAngles.y < 270 ) {
									angles = player.transform.localEulerAngles;
									angles.y = 270;
									player.transform.localEulerAngles = angles;
								}
							}
							else {
								Vector3 angles = player.transform.localEulerAngles;
								angles.y = angles.y + 12;
								player.transform.localEulerAngles = angles;
								if( player.transform.localEulerAngles.y > 270 ) {
									angles = player.transform.localEulerAngles;
									angles.y = 270;
									player.transform.localEulerAngles = angles;
								}
							}
							
							// Walks forward 0.002 per step whatever the rotation. Starting at x =
							// -0.25 takes about 26 steps to reach the -0.198 threshold.
							Vector3 position = player.transform.localPosition;
							position.x = position.x + 0.002f;
							player.transform.localPosition = position;
							
							if( player.transform.localPosition.x >= -0.198f ) {
								// Switching playerStatus to 2 makes this block run once: the sound
								// starts and fades out over 2 s, and the animation crosses to
								// "downTube".
								player.audio.Play();
								iTween.AudioTo(player, iTween.Hash("volume", 0, "time", 2, "easetype", "easeoutsine"));
								playerStatus = 2;
								player.animation.CrossFade("downTube", 0.3f);
							}
							break;
						case 2: // drop player down
							// The tube drops 0.125 per step and the player 0.00075. Once the tube
							// reaches y ≤ 0.3, NextScene sets currentScene to 6, which ends this
							// case, so it fires once.
							Vector3 tubePosition = tube.transform.localPosition;
							tubePosition.y = tubePosition.y - 0.125f;
							tube.transform.localPosition = tubePosition;
							Vector3 playerPosition = player.transform.localPosition;
							playerPosition.y = playerPosition.y - 0.00075f;
							player.transform.localPosition = playerPosition;
							
							if( tube.transform.localPosition.y <= 0.3f ) {
								NextScene();
							}
							break;
					}
					break;
			}
		}
	}
	
	public virtual void NextScene (  ) 
	{
		currentScene++;
		print("Next Scene:" + currentScene);
		
		switch(currentScene) {
			case 2: 
				StartScene2();
				break;
			case 3: 
				StartScene3();
				break;
			case 4: 
				StartScene4();
				break;
			case 5: 
				StartScene5();
				break;
			case 6: 
				StartScene6();
				break;
			case 7: 
				StartScene7();
				break;				
		}
	}
	
	public virtual void StartScene1 (  ) 
	{
		// The screen fades in from black over 0.5 s while the ship audio rises from silence. All
		// timers below start after the same 0.5 s delay: the power-down sound and lights off at
		// 1.5 s, lights on at 1.6 s, off at 1.75 s, and menu 1 at 2.25 s.
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(iTween.Hash("amount", 1.0f, "time", 0.5f));
		iTween.AudioFrom(mothership, iTween.Hash("volume", 0, "time", 0.5f));
			
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "delay", 0.5f, "onupdate", "iTweenTimer", "oncomplete", "SoundPowerDown"));

		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "delay", 0.5f, "onupdate", "iTweenTimer", "oncomplete", "ShipLightsOff"));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.1f, "delay", 0.5f, "onupdate", "iTweenTimer", "oncomplete", "ShipLightsOn"));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.25f, "delay", 0.5f, "onupdate", "iTweenTimer", "oncomplete", "ShipLightsOff"));
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.75f, "delay", 0.5f, "onupdate", "iTweenTimer", "oncomplete", "ShowMenu1"));
		
	}
	
	public virtual void StartScene2 (  )
	{
		canAdvance = false;
		
		scene1.SetActiveRecursively(false);
		menu1.SetActiveRecursively(false);
		scene2.SetActiveRecursively(true);
		
		cameraObject.transform.position = new Vector3(-4.020885f, -0.9254119f, -7.853508f);
		cameraObject.transform.eulerAngles = new Vector3(342.2f, 20.3f, 0f);
		
		cheersObject.audio.Play();
		
		// Each tween update passes the current value to CheersVolume, ramping the crowd from 0 to
		// 0.6 over 1 s.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 0.6f, "time", 1, "onupdate", "CheersVolume"));
		
		ShowMenu2();
	}
	
	public virtual void StartScene3 (  )
	{
		canAdvance = false;
		
		scene2.SetActiveRecursively(false);
		menu2.SetActiveRecursively(false);
		scene1.SetActiveRecursively(true);
		
		mothership.audio.Stop();
		
		cameraObject.transform.position = new Vector3(-6.309478f, 0.5122417f, -74.77272f);
		cameraObject.transform.eulerAngles = new Vector3(357.6007f, 11.62122f, 0.3661194f);
		
		// The crowd fades from 0.6 to 0 over 0.5 s. Its audio source is only silenced, not
		// stopped.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.6f, "to", 0f, "time", 0.5f, "onupdate", "CheersVolume"));
		
		ShowMenu3();
	}
	
	public virtual void StartScene4 (  )
	{
		canAdvance = false;
		menu3.SetActiveRecursively(false);
		
		iTween.MoveTo(cameraObject, iTween.Hash("position", new Vector3(-4.699356f, 4.066692f, -55.37615f), "time", 1.5f, "easetype", "easeinoutsine"));
		iTween.RotateTo(cameraObject, iTween.Hash("rotation", new Vector3(13f, 11.7236f, 0.3760144f), "time", 1.5f, "easetype", "easeinoutsine"));
		
		// Menu 4 appears just as the 1.5 s camera move ends.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.5f, "onupdate", "iTweenTimer", "oncomplete", "ShowMenu4"));
	}
	
	public virtual void StartScene5 (  )
	{
		canAdvance = false;
		menu4.SetActiveRecursively(false);
		
		// Only the animation starts here. Movement and the move to step 6 come from FixedUpdate's
		// case 5.
		player.animation.CrossFade ("running", 0.3f);
	
	}
	
	public virtual void StartScene6 (  )
	{
		iTween.MoveTo(cameraObject, iTween.Hash("position", new Vector3(-6.309478f, 0.5122417f, -74.77272f), "time", 1, "easetype", "easeinoutsine"));
		// Only the rotation tween carries the callback, so NextScene runs once, after 1 s,
		// starting step 7.
		iTween.RotateTo(cameraObject, iTween.Hash("rotation", new Vector3(357.6007f, 11.62122f, 0.3661194f), "time", 1, "easetype", "easeinoutsine", "oncompletetarget", this.gameObject, "oncomplete", "NextScene"));
	}
	
	public virtual void StartScene7 (  )
	{
		// Timeline: at 1 s the power-up sound plays and the lights come on, off at 1.1 s, on again
		// at 1.25 s. At 2.25 s the engines start, and the ship moves and turns from 2.25 s to 3.0
		// s.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdate", "iTweenTimer", "oncomplete", "SoundPowerUp"));

		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdate", "iTweenTimer", "oncomplete", "ShipLightsOn"));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.1f, "onupdate", "iTweenTimer", "oncomplete", "ShipLightsOff"));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.25f, "onupdate", "iTweenTimer", "oncomplete", "ShipLightsOn"));
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 2.25f, "onupdate", "iTweenTimer", "oncomplete", "SoundPowerEngines"));
		
		Hashtable parameters1 = new Hashtable();
		parameters1.Add("position", new Vector3(-7.61f, 1.01f, 5.85f));
		parameters1.Add("delay", 2.25f);
		parameters1.Add("islocal", true);
		parameters1.Add("time", 0.75f);
		parameters1.Add("easetype", "easeoutsine");
		iTween.MoveTo(mothership, parameters1 );
		
		Hashtable parameters2 = new Hashtable();
		parameters2.Add("rotation", new Vector3(9.855957f, 8.069489f, 337.4574f));
		parameters2.Add("delay", 2.25f);
		parameters2.Add("islocal", true);
		parameters2.Add("time", 0.75f);
		parameters2.Add("easetype", "easeoutsine");
		iTween.RotateTo(mothership, parameters2 );
		
		// From 0 to 0 over 3 s is a pure delay. MoveToPath starts once the ship's move has
		// finished.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 0, "time", 3, "onupdate", "iTweenTimer", "oncomplete", "MoveToPath"));
	}
	
	public virtual void iTweenTimer ( ) {
		
	}
	
	public virtual void MoveToPath ( )
	{
		Hashtable parameters1 = new Hashtable();
		// Over 1.5 s the ship audio drops in pitch to 0.75 and fades to silence. Meanwhile the
		// ship follows "shipPath" for 3 s, shrinks to 0.1 within 1 s and turns.
		parameters1.Add("pitch", 0.75f);
		parameters1.Add("volume", 0);
		parameters1.Add("time", 1.5f);
		parameters1.Add("easetype", "easeoutsine");
		iTween.AudioTo(mothership, parameters1 );
		
		Hashtable parameters2 = new Hashtable();
		parameters2.Add("path", iTweenPath.GetPath("shipPath"));
		parameters2.Add("time", 3);
		iTween.MoveTo(mothership, parameters2 );
		
		Hashtable parameters3 = new Hashtable();
		parameters3.Add("scale", new Vector3(0.1f, 0.1f, 0.1f));
		parameters3.Add("islocal", true);
		parameters3.Add("time", 1f);
		parameters3.Add("easetype", "easeinsine");
		iTween.ScaleTo(mothership, parameters3 );
		
		Hashtable parameters4 = new Hashtable();
		parameters4.Add("rotation", new Vector3(30.4f, 244.3f, 25.84f));
		parameters4.Add("islocal", true);
		parameters4.Add("time", 3);
		iTween.RotateTo(mothership, parameters4 );
	
		Hashtable parameters5 = new Hashtable();
		// The camera turns its y angle to 7.2° from 0.5 s to 1.5 s, following the departing ship.
		parameters5.Add("y", 7.2f);
		parameters5.Add("delay", 0.5f);
		parameters5.Add("islocal", true);
		parameters5.Add("time", 1f);
		parameters5.Add("easetype", "easeinoutsine");
		iTween.RotateTo(cameraObject, parameters5 ); 
		
		iTween.CameraFadeAdd();
		// oncompletetarget sends the callback to this object. Screen and music fade together from
		// 1.5 s, and ReturnToLoader starts at 3.5 s.
		iTween.CameraFadeTo(iTween.Hash("amount", 1f, "delay", 1.5f, "time", 2, "oncompletetarget", this.gameObject, "oncomplete", "ReturnToLoader"));
		iTween.AudioTo(musicObject, iTween.Hash("volume", 0, "delay", 1.5f, "time", 2));
	}
	
	public virtual IEnumerator ReturnToLoader (  ) 
	{
		// No further press skips or advances while the loader loads.
		menuActive = false;
		// Loading starts before the loading display is shown. The loop below reports progress
		// until the load finishes.
		AsyncOperation async = Application.LoadLevelAsync ("loader");
		loadingObject.SetActiveRecursively(true);
		
		iTween.CameraFadeAdd();
		// A zero-amount, zero-time fade clears at once any black fade left by MoveToPath, so the
		// loading display can be seen.
		iTween.CameraFadeTo(iTween.Hash("amount", 0f, "time", 0f));
		
		PlayerPrefs.SetInt( "outroPlayed", 1 );
		
		while (!async.isDone) {
			// Progress is shown as a rounded percentage, so 0.456 displays as "46%".
			loadingText.Text = "" + Mathf.RoundToInt(async.progress * 100) + "%";
			yield return null;
		}
	}
	
	/// <summary>
	/// Each ShowMenu scale-in calls this on completion, re-enabling button 0 for that step.
	/// </summary>
	public virtual void CanAdvanceNow (  ) {
		canAdvance = true;
	}
	
	// ***** sound operators *****
	
	public virtual void SoundPowerDown (  ) 
	{
		// The looping ship sound stops, and the power-down and keyboard clips play over it as
		// one-shots.
		mothership.audio.Stop();
		mothership.audio.PlayOneShot(powerDownSound);
		mothership.audio.PlayOneShot(keyboardSound);
	}
	
	public virtual void SoundPowerUp (  ) 
	{
		mothership.audio.Play();
		mothership.audio.PlayOneShot(powerUpSound);
		mothership.audio.PlayOneShot(keyboardSound);
	}
	
	
	public virtual void SoundPowerEngines (  ) 
	{
		mothership.audio.Stop();
		// The clip is swapped for the engine sound, then pitched up to 2 over 0.75 s, matching the
		// ship's move time.
		mothership.audio.clip = engineSound;
		mothership.audio.Play();
		mothership.audio.PlayOneShot(keyboardSound);
		iTween.AudioTo(mothership, iTween.Hash("pitch", 2, "time", 0.75f, "easetype", "easeoutsine"));
	}
	
	// ***** material operators *****
	public virtual void ShipLightsOff (  )
	{
		mothership.renderer.material = mothershipMaterialDark;
	}

	public virtual void ShipLightsOn (  )
	{
		mothership.renderer.material = mothershipMaterial;
	}
	
	// ***** Menu Operators *****
	
	public virtual void ShowMenu1 (  ) 
	{
		// Only the first menu turns the music object on. Later steps leave the music as it is.
		musicObject.active = true;
		
		menu1.SetActiveRecursively(true);
		// The menu grows from zero to its set scale over 0.5 s, with an overshoot ease.
		iTween.ScaleFrom(menu1, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "islocal", true, "easetype", "easeoutback", "oncompletetarget", this.gameObject, "oncomplete", "CanAdvanceNow"));
	}
	public virtual void ShowMenu2 (  ) 
	{
		
		menu2.SetActiveRecursively(true);
		iTween.ScaleFrom(menu2, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "islocal", true, "easetype", "easeoutback", "oncompletetarget", this.gameObject, "oncomplete", "CanAdvanceNow"));
	}
	public virtual void ShowMenu3 (  ) 
	{
		
		menu3.SetActiveRecursively(true);
		iTween.ScaleFrom(menu3, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "islocal", true, "easetype", "easeoutback", "oncompletetarget", this.gameObject, "oncomplete", "CanAdvanceNow"));
	}
	public virtual void ShowMenu4 (  ) 
	{
		menu4.SetActiveRecursively(true);
		iTween.ScaleFrom(menu4, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "islocal", true, "easetype", "easeoutback", "oncompletetarget", this.gameObject, "oncomplete", "CanAdvanceNow"));
	}
	
	// ***** Other Operators *****
	
	public virtual void CheersVolume ( object newVolume ) {
		// iTween passes the tweened value as a boxed object. The from/to values given in
		// StartScene2 and StartScene3 are floats, so the cast holds.
		cheersObject.audio.volume = (float) newVolume;
	}
}
