/*
 * Moves the object along x by movement units per second, scaled by frame time.
 */
using UnityEngine;

public class movementTest : MonoBehaviour
{
	public float movement;
//END OF VARIABLES
		
		void Start ()
	{
	}
  		
		void Update ()
	{								
		
	
		Vector3 position = transform.position;
		position.x += movement * Time.deltaTime;
		transform.position = position;
				
	}
}
