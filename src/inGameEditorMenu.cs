using UnityEngine;

[System.Serializable]
public class inGameEditorMenu : MonoBehaviour {

	public Camera HUDcamera;

	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}


	
	// The object is made selectable
	// by adding this method to it and implementing
	// the required event handlers. The behavior
	// of each event handler is defined in the
	// function that it calls.
	
	public virtual void OnEnable(){
		FingerGestures.OnFingerTap+=FingerGestures_OnFingerTap;
	}
	/// <summary>
	/// Unsubscribing here pairs with OnEnable so a disabled or destroyed menu never receives taps
	/// from the static event.
	/// </summary>
	public virtual void OnDisable(){
		FingerGestures.OnFingerTap-=FingerGestures_OnFingerTap;
	}
	
	public virtual void FingerGestures_OnFingerTap( int fingerIndex , Vector2 fingerPos  ){
		var tapped = PickObject( fingerPos );
		if( tapped )
		{
			// get touch position in world space
			Vector3 screenTouchPos = GetWorldPos( fingerPos );
				
			// Dispatch is by GameObject name, so renaming a button in the scene silently disables
			// it.
			switch( tapped.name )
			{
			
			
			case "retryButton1":
				// Both buttons act only when the "editorInUse" pref is the string "true"; when it
				// is missing the "false" default makes the tap do nothing.
				var editorInUseRetry = PlayerPrefs.GetString("editorInUse","false");
				if(editorInUseRetry=="true"){
					Application.LoadLevel("testLevel");
				}
				break;
			
			
			case "pauseButton1":
				var editorInUsePause = PlayerPrefs.GetString("editorInUse","false");
				if(editorInUsePause=="true"){
					Application.LoadLevel("editor");
				}
				break;
			}
		}
	}
	
	public virtual GameObject PickObject( Vector2 screenPos  ){
	RaycastHit hit;
	
		// create a ray based on the center of the touch
		var touchRay = HUDcamera.ScreenPointToRay( screenPos );
		 
		// raycast
			return Physics.Raycast( touchRay, out hit )?hit.collider.gameObject:null;
	}
	/// <summary>
	/// Depth is the negated camera z, so the point lands on the z=0 plane when the camera sits at a
	/// negative z.
	/// </summary>
	public virtual Vector3 GetWorldPos( Vector2 screenPos  ){	
			var _camera = Camera.main;
		
			// convert touch position from screen space to world space
			return _camera.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, -_camera.transform.position.z ) );

	}	
}
