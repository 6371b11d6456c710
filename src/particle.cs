/*
 * Animates a flare. Start sets its x and y scale once to adjust + 1.25 plus a 0.06 sine term of
 * the start time, which is exactly adjust + 1.25 at time 0. FixedUpdate spins it about z at 100°
 * per second unless PauseFlare has set flarePaused.
 */
using UnityEngine;

[System.Serializable]
public class particle : MonoBehaviour {

	public float adjust;
	public bool flarePaused;
	
	public virtual void Start (  )
	{	
		flarePaused = false;
		
		float xAmt = adjust + 1.25f + (0.06f * Mathf.Sin(5 * Time.time));
		Vector3 scale = transform.localScale;
		scale.x = xAmt;
		transform.localScale = scale;
		float yAmt = adjust + 1.25f + (0.06f * Mathf.Sin(5 * Time.time));
		scale = transform.localScale;
		scale.y = yAmt;
		transform.localScale = scale;
	}

	public virtual void FixedUpdate (  )
	{
		if( !flarePaused ) {
			// The angle comes from Time.time rather than being accumulated, so after UnpauseFlare
			// the flare jumps to the current angle.
			float eAmt = 100 * Time.time;
			Vector3 angles = transform.eulerAngles;
			angles.z = eAmt;
			transform.eulerAngles = angles;
		}
	}
	
	public virtual void PauseFlare (  )
	{
		flarePaused = true;
	}
	
	public virtual void UnpauseFlare (  )
	{
		flarePaused = false;
	}
}
