/*
 * Keeps four explosion particle systems in step with the global gameplay pause, pausing them when
 * gameplay pauses and playing them again when it resumes.
 */
using System;
using UnityEngine;

[Serializable]
public class robotExplosion : MonoBehaviour
{
	private void Start()
	{
		this.explosionPaused = false;
	}

	private void FixedUpdate()
	{
		if (gc.gameplayPaused)
		{
			// The flag makes each change happen once, so the systems are not paused or restarted
			// again on every fixed step.
			if (!this.explosionPaused)
			{
				this.explosionPaused = true;
				this.element1.Pause(true);
				this.element2.Pause(true);
				this.element3.Pause(true);
				this.element4.Pause(true);
			}
		}
		else if (this.explosionPaused)
		{
			this.explosionPaused = false;
			this.element1.Play(true);
			this.element2.Play(true);
			this.element3.Play(true);
			this.element4.Play(true);
		}
	}

	public gc gc;

	public bool explosionPaused;

	public ParticleSystem element1;

	public ParticleSystem element2;

	public ParticleSystem element3;

	public ParticleSystem element4;
}
