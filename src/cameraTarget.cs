using UnityEngine;
using System.Collections;

/// <summary>
/// A child of the main camera: the camera follows the player, looking ahead the way the player
/// last moved (0 none, 1 up, 2 down, 3 left, 4 right), until the level is won or lost.
/// </summary>
[System.Serializable]
public class cameraTarget : MonoBehaviour
{
	public GameObject player;
	public float lookAhead = 4;
	public float followSpeed = 3;
	public bool trackingPlayer = true;
	public Vector3 offset;

	public virtual void UpdateTarget(int direction)
	{
		offset = Vector3.zero;
		if (direction == 1) offset.y = lookAhead;
		if (direction == 2) offset.y = -lookAhead;
		if (direction == 3) offset.x = -lookAhead;
		if (direction == 4) offset.x = lookAhead;
	}

	public virtual void StopTrackingPlayer()
	{
		trackingPlayer = false;
	}

	public virtual void LateUpdate()
	{
		if (trackingPlayer && player)
		{
			Transform cam = transform.parent;
			Vector3 goal = player.transform.position + offset;
			cam.position = Vector3.Lerp(cam.position, new Vector3(goal.x, goal.y, cam.position.z), followSpeed * Time.deltaTime);
		}
	}
}
