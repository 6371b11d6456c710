/*
 * Plays the march clip as a one-shot, with pitch picked between 0.95 and 1.05 so repeated calls
 * vary.
 */
using System;
using UnityEngine;

[Serializable]
public class robotIntro : MonoBehaviour
{
	private void PlayMarchSound()
	{
		this.audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
		this.audio.PlayOneShot(this.marchSound);
	}

	public AudioClip marchSound;

	public AudioClip collapseSound;
}
