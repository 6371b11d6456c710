/*
 * Runs a meteor that idles with a spinning body and bobbing arrow, then after GoNow flies
 * sideways, breaks walls and doors, hits the robot or player, and fires triggers it crosses. Its
 * FixedUpdate freezes while gc reports gameplay paused, pausing and resuming the fire particles
 * once per change. direction is static, so ChangeDirection on any meteor1 sets travel and spin for
 * every meteor1, though only the caller's arrow is flipped.
 */
using UnityEngine;

public class meteor1 : MonoBehaviour
{
	
	public GameObject meteor;
	public GameObject arrow;
	
	public GameObject meteorFireLeft;
	public GameObject meteorFireRight;
	
 	bool arrowOn;
	float arrowX;	
	
	static public int direction;
	int  groupX;
	
 	bool idle;
	
	public GameObject meteorExplosion;

	public ParticleSystem fireLeftParticles;
	public ParticleSystem fireRightParticles;
	
	public GameObject meteorDebris;
	
	public gc gc;
		
	public bool meteorPaused;
	
	
	void Start()
	{
		idle = true;
		arrowOn = true;
		
		// Arrow bob centre, x truncated to whole units.
		groupX = (int)transform.position.x;
		
		meteorFireLeft.SetActiveRecursively(false);
		meteorFireRight.SetActiveRecursively(false);
		
		GameObject gcObject = GameObject.Find("gameController");
		
		if(gcObject)
		{
			gc = (gc) gcObject.GetComponent("gc");
		}
		
		// Off until GoNow so the idle meteor hits nothing.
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
				Vector3 meteorAngles = meteor.transform.eulerAngles;
				// Spin of 7.5 degrees per physics step, sign from direction.
				meteorAngles.z -= 7.5f*direction;
				meteor.transform.eulerAngles = meteorAngles;
			
				Vector3 arrowPosition = arrow.transform.position;
				// Arrow swings 0.5 units either side of groupX, with a period of about 0.63
				// seconds (2π/10).
				arrowPosition.x = Mathf.Sin(Time.time*10) * 0.5f + groupX;
				arrow.transform.position = arrowPosition;
			}
			else
			{
	
				Vector3 position = transform.position;
				// 0.2 units per physics step along direction.
				position.x += 0.2f*direction;
				transform.position = position;
				
				Vector3 meteorAngles = meteor.transform.eulerAngles;
				meteorAngles.z -= 7.5f*direction;
				meteor.transform.eulerAngles = meteorAngles;
	
				// Outside -20 to 120 on x the object is deactivated rather than destroyed.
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
		arrow.SetActiveRecursively(false);
	 
		collider.enabled = true;
	
		idle=false;
		
		// direction 1 lights the left fire, any other value the right one.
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
			gc.ShakeCamera(0.25f, 0.5f);
		
			// The meteor keeps going after a wall.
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
			gc.ShakeCamera(1, 1);
			
			// Collider off first so the door hit is handled once.
			collider.enabled=false;
			
			collision.gameObject.SendMessage("BreakDoor", direction);

			DestroyMeteor();
		}
	}

	
	
	void OnTriggerEnter(Collider other) 
	{
		string otherName = other.gameObject.name;
		
		
		if(otherName=="trigger")
		{
			// Tile index is round(x/4), round(y/7), layer 1; a trigger at (8, 7) reads tileData[2,
			// 1, 1].
			gc.ProcessComputerPress(gc.tileData[(int)Mathf.Round(other.gameObject.transform.position.x/4), (int)Mathf.Round(other.gameObject.transform.position.y/7), 1]);
			other.gameObject.SendMessage("ActivateTrigger");
		}
		
	}

	
	void DestroyMeteor()
	{
					
		Instantiate(meteorExplosion, new Vector3(transform.position.x, transform.position.y, -1.5f), Quaternion.identity);
		
		meteor.SetActiveRecursively(false);
		
		Vector3 fireLeftPosition = meteorFireLeft.transform.position;
		fireLeftPosition.x += 2;
		meteorFireLeft.transform.position = fireLeftPosition;
		Vector3 fireRightPosition = meteorFireRight.transform.position;
		fireRightPosition.x -= 2;
		meteorFireRight.transform.position = fireRightPosition;
		
		fireLeftParticles.Stop(true);
		fireRightParticles.Stop(true);
	
		// Back to idle stops travel in FixedUpdate.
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
			arrowScale.x = theScale;
			arrow.transform.localScale = arrowScale;
		}
		else
		{
			// Any value other than 1 becomes -1.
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
