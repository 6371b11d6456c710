/*
 * Drives one meteor that waits idle with a spinning body and a bobbing arrow, then on GoNow flies
 * horizontally, reacts to what it hits by GameObject name, and fires level triggers it passes. All
 * motion runs in FixedUpdate and halts while gc reports gameplay paused; the meteorPaused flag
 * makes the pause and resume of its fire particles happen once per change. direction, set through
 * ChangeDirection, signs both the spin and the travel.
 */
using UnityEngine;

public class meteor : MonoBehaviour
{
	
	public GameObject km;
	public GameObject arrow;
	
	public GameObject meteorFireLeft;
	public GameObject meteorFireRight;
	
 	bool arrowOn;
	float arrowX;	
	
	/// <summary>
	/// 1 means travel toward +x; ChangeDirection stores -1 for any other value.
	/// </summary>
	public int direction;
	int  groupX;
	
 	bool idle;
	
	public GameObject meteorExplosion;

	public ParticleSystem fireLeftParticles;
	public ParticleSystem fireRightParticles;
	
	public GameObject meteorDebris;
	
	public gc gc;
		
	public bool meteorPaused;
	
	public AudioClip hitDoorSound;
	
	
	
	void Start()
	{
		idle = true;
		arrowOn = true;
		
		// Centre of the arrow bob, truncated to whole units at Start.
		groupX = (int)transform.position.x;
		
		meteorFireLeft.SetActiveRecursively(false);
		meteorFireRight.SetActiveRecursively(false);
		
		GameObject gcObject = GameObject.Find("gameController");
		
		if(gcObject)
		{
			gc = (gc) gcObject.GetComponent("gc");
		}
		
		// Collider stays off while idle, so a waiting meteor collides with nothing until GoNow.
		collider.enabled = false;
		
		
		meteorPaused = false;
	}
	
	void FixedUpdate()
	{
	
		if(gc.gameplayPaused==true)
		{
			if(meteorPaused==false)
			{
				meteorPaused = true;
				PauseMeteor();
			}
		}	
		else	
		{
	
			if(meteorPaused==true)
			{
				meteorPaused = false;
				UnpauseMeteor();
			}
	
			if(idle==true)
			{
				Vector3 kmAngles = km.transform.eulerAngles;
				// Spin is 7.5 degrees per physics step, its sign taken from direction.
				kmAngles.z -= 7.5f*direction;
				km.transform.eulerAngles = kmAngles;
			
				Vector3 arrowPosition = arrow.transform.position;
				// Arrow bobs 0.5 units either side of groupX.
				arrowPosition.x = Mathf.Sin(Time.time*10) * 0.5f + groupX;
				arrow.transform.position = arrowPosition;
			}
			else
			{
	
				Vector3 position = transform.position;
				// 0.2 units per physics step, independent of frame rate.
				position.x += 0.2f*direction;
				transform.position = position;
				
				Vector3 kmAngles = km.transform.eulerAngles;
				kmAngles.z -= 7.5f*direction;
				km.transform.eulerAngles = kmAngles;
	
				// Leaving the range -20 to 120 on x deactivates the whole meteor.
				if(transform.position.x>120 || transform.position.x<-20)
				{
					idle=true;
				
					gameObject.SetActiveRecursively(false);
				}
			}
		}
	}

	void FaceRight()
	{
	
	}
	
	void FaceLeft()
	{
	
	}
	
	void GoNow()
	{
		audio.Play();
	
		arrow.SetActiveRecursively(false);
	 
		collider.enabled = true;
	
		idle=false;
		
		// direction 1 lights meteorFireLeft; any other value lights meteorFireRight.
		if(direction==1)
		{
			meteorFireLeft.SetActiveRecursively(true);
		}
		else
		{
			meteorFireRight.SetActiveRecursively(true);
		}
	}
	
	
	void OnCollisionEnter(Collision collision) 
	{
		
		string otherName = collision.gameObject.name;
		
		
		if(otherName=="wall")
		{			
			audio.PlayOneShot(hitDoorSound);
		
			gc.ShakeCamera(0.25f, 0.5f);
		
			// A wall hit leaves the meteor flying; only the wall is told to break.
			collision.gameObject.SendMessage("BreakWall", direction);
			
		}
		else if(otherName=="robot")
		{
			collision.gameObject.BroadcastMessage("MeteorHitRobot", gameObject);
		}
		else if(otherName=="player")
		{
			collision.gameObject.BroadcastMessage("MeteorHitPlayer", gameObject);
			
			gc.PlayerFailed();
		}
		else if(otherName=="door")
		{
			audio.PlayOneShot(hitDoorSound);
		
			gc.ShakeCamera(1, 1);
			
			// Collider goes off before DestroyMeteor so no further hit is handled.
			collider.enabled=false;
			
			collision.gameObject.SendMessage("BreakDoor", direction);

			DestroyMeteor();
		}
		else if(otherName=="meteor" && collider.enabled)
		{
			audio.PlayOneShot(hitDoorSound);
		
			gc.ShakeCamera(1, 1);
			
			collider.enabled=false;
			collision.collider.enabled=false;
			
			// Both meteors in a head-on hit are destroyed by the first of the pair's two handlers;
			// both colliders are disabled first, so the other meteor's handler does nothing.
			collision.gameObject.SendMessage("DestroyMeteor");

			DestroyMeteor();
		}
	}

	
	
	void OnTriggerEnter(Collider other) 
	{
		string otherName = other.gameObject.name;
		
		
		if(otherName=="trigger")
		{
			// Trigger position maps to a tile cell by dividing x by 4 and y by 7 and rounding; a
			// trigger at (12, 14) reads tileData[3, 2, 1].
			gc.ProcessComputerPress(gc.tileData[(int)Mathf.Round(other.gameObject.transform.position.x/4), (int)Mathf.Round(other.gameObject.transform.position.y/7), 1]);
			other.gameObject.SendMessage("ActivateTrigger");
		}
		
	}

	
	void DestroyMeteor()
	{
					
		Instantiate(meteorExplosion, new Vector3(transform.position.x, transform.position.y, -1.5f), Quaternion.identity);
		
		km.SetActiveRecursively(false);
		
		Vector3 fireLeftPosition = meteorFireLeft.transform.position;
		// Left fire moves 2 units toward +x and right fire 2 units toward -x.
		fireLeftPosition.x += 2;
		meteorFireLeft.transform.position = fireLeftPosition;
		Vector3 fireRightPosition = meteorFireRight.transform.position;
		fireRightPosition.x -= 2;
		meteorFireRight.transform.position = fireRightPosition;
		
		fireLeftParticles.Stop(true);
		fireRightParticles.Stop(true);
	
		// idle returns FixedUpdate to the stationary branch, so the meteor stops travelling.
		idle=true; 
	
		Instantiate(meteorDebris, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
		
	}
	
	void CollisionCleared(int theValue)
	{

	}
	
	void ChangeDirection(int newDirection)
	{

		if(newDirection==1)
		{
			direction=1;
			float theScale = 1;
			Vector3 arrowScale = arrow.transform.localScale;
			// An x scale of -1 mirrors the arrow for leftward travel.
			arrowScale.x = theScale;
			arrow.transform.localScale = arrowScale;
		}
		else
		{
			direction=-1;
			float theScale = -1;
			Vector3 arrowScale = arrow.transform.localScale;
			arrowScale.x = theScale;
			arrow.transform.localScale = arrowScale;
		}
	}
	
	
	
	void PauseMeteor()
	{
		fireLeftParticles.Pause(true);
		fireRightParticles.Pause(true);
	}
	
	void UnpauseMeteor()
	{
		fireLeftParticles.Play(true);
		fireRightParticles.Play(true);
	}
		
}
