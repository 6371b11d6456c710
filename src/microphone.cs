/*
 * Keeps this object at the player's local position each physics step, after a coroutine polls by
 * name once per frame until a "player" object exists.
 */
using UnityEngine;
using System.Collections;

public class microphone : MonoBehaviour
{
	
	public GameObject player;

	
	void Awake()
	{
		StartCoroutine(FindPlayer());
	}
	
	void Start ()
	{
		
	}
	
	
	void FixedUpdate()
	{
		if(player!=null)
		{
			transform.localPosition = player.transform.localPosition;
		}
	}
	
	
	IEnumerator FindPlayer()
	{
		while(player==null)
		{
			player = GameObject.Find("player");
			yield return null;
		}
	}

}
