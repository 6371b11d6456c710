/*
 * While gameplay runs, spins the gear 3 degrees per physics step and scrolls kp's texture, both
 * signed by direction; direction starts at 0, so nothing moves until ReverseDirection sets it.
 */
using UnityEngine;

public class movingFloor : MonoBehaviour
{
	
	public GameObject gear;
	public GameObject kp;
	
	int group;

	int direction;
	
	public gc gc;
//END OF VARIABLES
		
	void Start ()
	{
	
	}
  		
		
	void FixedUpdate()
	{
		
		if(gc.gameplayPaused==false)
		{
		Vector3 gearAngles = gear.transform.eulerAngles;
		gearAngles.z = (gearAngles.z + (-3*direction))%360;
		gear.transform.eulerAngles = gearAngles;
				
		kp.renderer.material.SetTextureOffset ("_MainTex", new Vector2((Time.time*-1.75f*direction)%10, 0));	
		}

	}
	
	
	void ReverseDirection(int newDirection)
	{
		direction = newDirection;
	}
	
}
