/*
 * Gives the ship a random orientation, then loops without end. In each round it sweeps a beam at
 * random angles for 1 to 3 seconds, then hides the beam and turns the ship by a random amount over
 * 4 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class spaceship : MonoBehaviour
{
	private void Awake()
	{
		base.transform.eulerAngles = new Vector3(
			UnityEngine.Random.Range(0, 360),
			UnityEngine.Random.Range(0, 360),
			UnityEngine.Random.Range(0, 360));
	}

	private void Start()
	{
		this.RunBeam();
	}

	private void RotateShip()
	{
		this.beam.active = false;
		iTween.RotateAdd(base.gameObject, iTween.Hash(
			"x",
			UnityEngine.Random.Range(30, 180),
			"y",
			UnityEngine.Random.Range(30, 180),
			"time",
			4,
			"easetype",
			"easeinoutsine",
			"oncomplete",
			"RunBeam"
		));
	}

	private void RunBeam()
	{
		this.beam.active = true;
		// The value from 0 to 1 only times the sweep. UpdateBeam ignores it and picks a new random
		// yaw on each update.
		iTween.ValueTo(base.gameObject, iTween.Hash(
			"from",
			0,
			"to",
			1,
			"time",
			UnityEngine.Random.Range(1f, 3f),
			"onUpdate",
			"UpdateBeam",
			"oncomplete",
			"RotateShip"
		));
	}

	private void UpdateBeam(float theVal)
	{
		Vector3 localEulerAngles = this.beam.transform.localEulerAngles;
		localEulerAngles.y = UnityEngine.Random.Range(0, 360);
		this.beam.transform.localEulerAngles = localEulerAngles;
	}

	public GameObject beam;
}
