/*
 * Plays the intro's second scene. After two seconds a camera dolly and its look-at target glide to
 * set points while the shuttle sound swells, and every fixed step the mothership grows and the
 * earth sinks. A button press stops the camera tweens and passes to the third scene.
 */
using System;
using UnityEngine;

[Serializable]
public class scene02 : MonoBehaviour
{
	private void Start()
	{
		this.tracking = true;
		// Both tweens share time, delay and easing, so the camera position and its aim point
		// arrive together.
		iTween.MoveTo(this.dolly, iTween.Hash(
			"x",
			2.975f,
			"y",
			-0.7942f,
			"z",
			-79.52483f,
			"time",
			0.75f,
			"delay",
			2,
			"islocal",
			true,
			"easetype",
			"easeoutsine"
		));
		iTween.MoveTo(this.cameraTarget, iTween.Hash(
			"x",
			3.184f,
			"y",
			-0.772f,
			"z",
			-79.306f,
			"time",
			0.75f,
			"delay",
			2,
			"islocal",
			true,
			"easetype",
			"easeoutsine"
		));
		this.shuttle.audio.loop = true;
		this.shuttle.audio.volume = 0.2f;
		iTween.AudioTo(this.shuttle, iTween.Hash(
			"volume",
			0.75f,
			"time",
			0.75f,
			"delay",
			2
		));
	}

	private void Update()
	{
		if (this.tracking)
		{
			// Copies the dolly's position and aims at the target every frame, so the tweens in
			// Start drive the actual camera.
			this.cameraDolly.transform.position = this.dolly.transform.position;
			this.cameraDolly.transform.LookAt(this.cameraTarget.transform);
		}
	}

	private void FixedUpdate()
	{
		// Growth is 0.01 per fixed step up to an x scale of 12; from a scale of 10 that takes 200
		// steps.
		if (this.mothership.transform.localScale.x < 12f)
		{
			this.mothership.transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
		}
		if (this.earth.transform.position.y > -41f)
		{
			Vector3 position = this.earth.transform.position;
			position.y = position.y - 0.01f;
			this.earth.transform.position = position;
		}
	}

	private void ButtonPressed()
	{
		this.tracking = false;
		iTween.Stop("camera");
		introInput.sceneActive = 3;
		introInput.delay = Time.time + 0.5f;
		this.introInputScript.PositionCamera(3);
		this.scene03.SetActiveRecursively(true);
		base.gameObject.SetActiveRecursively(false);
	}

	public GameObject cameraDolly;

	public GameObject mothership;

	public GameObject earth;

	public GameObject shuttle;

	public GameObject cameraTarget;

	public GameObject scene03;

	public introInput introInputScript;

	public bool tracking;

	public GameObject dolly;
}
