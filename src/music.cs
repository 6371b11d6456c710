/*
 * Picks one of six stage tracks at random, loops it at the saved music volume, and preloads win
 * and fail clips; messages switch to those clips or mute and restore.
 */
using UnityEngine;

public class music : MonoBehaviour
{
	
	public AudioClip failMusic;
	public AudioClip winMusic;
	
	public float volume;
	
//END OF VARIABLES
		
	void Start ()
	{
		// Integer Random.Range excludes the max, giving 1 to 6.
		int musicSelect = Random.Range(1,7);
		
		AudioClip currentMusic = null;
		
		switch(musicSelect)
		{
			
			case 1:
			currentMusic = (AudioClip)Resources.Load("music/stage1");
			break;
			
			case 2:
			currentMusic = (AudioClip)Resources.Load("music/stage2");
			break;
			
			case 3:
			currentMusic = (AudioClip)Resources.Load("music/stage3");
			break;
			
			case 4:
			currentMusic = (AudioClip)Resources.Load("music/stage4");
			break;
			
			case 5:
			currentMusic = (AudioClip)Resources.Load("music/stage5");
			break;
			
			case 6:
			currentMusic = (AudioClip)Resources.Load("music/stage6");
			break;
		}
		
		// Saved volume defaults to 0.5 and is kept so UnmuteMusic can restore it.
		volume = PlayerPrefs.GetFloat("musicVolume", 0.5f);

		audio.volume = volume;
		
		audio.clip = currentMusic;
		audio.loop = true;
		audio.Play();
		
		failMusic = (AudioClip)Resources.Load("music/failMusic");
		winMusic = (AudioClip)Resources.Load("music/winMusic");
	}
  		
		
	void Update ()
	{
	 
	}
	
	
	void PlayFailMusic()
	{
		audio.Stop();
		
		audio.clip = failMusic;
		
		audio.loop = false;
		
		// Win and fail clips play once at a fixed 0.5 regardless of saved volume.
		audio.volume = 0.5f;
		
		audio.Play();
	}
	
	
	void PlayWinMusic()
	{
		audio.Stop();
		
		audio.clip = winMusic;
		
		audio.loop = false;
		
		audio.volume = 0.5f;
		
		audio.Play();
	}
	
	
	
	void MuteMusic()
	{
		audio.volume = 0;
	}
	
	void UnmuteMusic()
	{
		// Restores the volume read at Start, not any later preference change.
		audio.volume = volume;
	}
}
