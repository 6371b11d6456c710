/*
 * Opens the intro's first scene. It fades the camera and mothership sound in and spawns fighters
 * around the earth, and a button press hands over to the second scene.
 */
using System;
using UnityEngine;

[Serializable]
public class scene01 : MonoBehaviour
{
	private void Start()
	{
		this.mothershipObject.audio.loop = true;
		iTween.CameraFadeAdd();
		// Fades from a fully covered screen to clear over one second, and sends each update of the
		// fade to this object as MothershipAudio.
		iTween.CameraFadeFrom(iTween.Hash(
			"amount",
			1f,
			"time",
			1,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"MothershipAudio"
		));
		// Ramps the mothership audio from silence up to its current volume over the same second.
		iTween.AudioFrom(this.mothershipObject, iTween.Hash(
			"volume",
			0,
			"time",
			1
		));
		// Four fighters start at the earth's position and are parented to it, so they move with
		// the earth.
		GameObject fighter = (GameObject)UnityEngine.Object.Instantiate(this.alienFighter, this.earth.transform.position, base.transform.rotation);
		fighter.transform.parent = this.earth.transform;
		fighter = (GameObject)UnityEngine.Object.Instantiate(this.alienFighter, this.earth.transform.position, base.transform.rotation);
		fighter.transform.parent = this.earth.transform;
		fighter = (GameObject)UnityEngine.Object.Instantiate(this.alienFighter, this.earth.transform.position, base.transform.rotation);
		fighter.transform.parent = this.earth.transform;
		fighter = (GameObject)UnityEngine.Object.Instantiate(this.alienFighter, this.earth.transform.position, base.transform.rotation);
		fighter.transform.parent = this.earth.transform;
		this.delay = Time.time + 5f;
	}

	private void FixedUpdate()
	{
	}

	private void ButtonPressed()
	{
		// Sets the shared scene number to 2 with a delay half a second ahead, moves the camera,
		// then activates the next scene and deactivates this one.
		introInput.sceneActive = 2;
		introInput.delay = Time.time + 0.5f;
		this.introInputScript.PositionCamera(2);
		this.scene02.SetActiveRecursively(true);
		base.gameObject.SetActiveRecursively(false);
	}

	public GameObject alienFighter;

	public GameObject earth;

	public GameObject scene02;

	public float delay;

	public introInput introInputScript;

	public GameObject mothershipObject;
}
