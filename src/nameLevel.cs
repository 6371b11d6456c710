using UnityEngine;
using System.Collections;

public class nameLevel : MonoBehaviour
{
	public SpriteText nameLevelText;
	public SpriteText nameLevelDisplayedText;
	
	public UITextField nameLevelField;
	
	public UIManager EZGuiManager;
	
	public bool cursorOn;
	
	public GameObject editorTouchManager;
 
	
//END OF VARIABLES
		
	void Start ()
	{
		StartCoroutine(CursorOn());
	}
  		
		
	void FixedUpdate()
	{
		if(cursorOn==true)
		{
			// A trailing "I" acts as the blinking text cursor.
			nameLevelDisplayedText.Text = nameLevelText.Text+"I";
		}
		if(cursorOn==false)
		{
			nameLevelDisplayedText.Text = nameLevelText.Text;
		}
		
		
		// Focus is forced back to the field every physics step so typed keys always go to the
		// level name.
		if(UIManager.instance.FocusObject!=nameLevelField)
		{
			UIManager.instance.FocusObject = nameLevelField;
		}
	}
	
	void StartNaming()
	{
		nameLevelText.Text = "";
		nameLevelDisplayedText.Text = "";
		nameLevelField.Text = "";
		
		// CursorOn stops the blink chain already running, so only one chain runs.
		StartCoroutine(CursorOn());
	}
	
	
	IEnumerator CursorOn()
	{
		cursorOn = true;
		// Cursor shows for 0.3 seconds, then CursorOff hides it for 0.3; the two callbacks
		// alternate indefinitely. A chain started earlier (by Start or StartNaming) ends here.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate","CycleUpdate", "oncomplete", "CursorOff"));
			
		yield return null;
	}
	
	
	void CursorOff()
	{
		cursorOn = false;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate","CycleUpdate", "oncomplete", "CursorOn"));
	}
	
	
	void SubmitName()
	{
		// An empty name is never submitted for saving.
		if(nameLevelText.Text!="")
		{
			editorTouchManager.SendMessage("CheckLevelSave");			
		}
	}
	
	
}
