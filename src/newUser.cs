/*
 * A sign-up form with three text inputs: user name, email and repeated email. One field is active
 * at a time, named by activeField. FixedUpdate copies that field's text into its display label,
 * adds a blinking "I" cursor, and keeps UI focus on the matching input. CursorOn and CursorOff
 * call each other through iTween callbacks to make the blink. AcceptNewUserInput validates the
 * fields and starts SubmitNewUser, which posts the name and email, waits up to five seconds, and
 * on a reply of 1 stores the login in PlayerPrefs and hides the form.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class newUser : MonoBehaviour
{
	public UITextField newUserName;
	public UITextField newUserEmail;
	public UITextField newUserEmailRepeat;
	
	public SpriteText userNameText;
	public SpriteText userNameDisplayedText;
	public SpriteText userEmailText;
	public SpriteText userEmailDisplayedText;
	public SpriteText userEmailRepeatText;
	public SpriteText userEmailRepeatDisplayedText;
	
	/// <summary>
	/// Holds one of three keys: "userNameField", "userEmailField" or "userEmailRepeatField". Any
	/// other value makes FixedUpdate leave every label and the focus alone.
	/// </summary>
	public string activeField;
	
	/// <summary>
	/// Flipped by the CursorOn/CursorOff chain roughly every 0.3 s, and read each physics step to
	/// decide whether the "I" is drawn.
	/// </summary>
	public bool cursorOn;
	
	public UIManager EZGuiManager;
	
	public GameObject newUserMenuItems;
	public GameObject emailsDontMatch;
	public SpriteText newUserStatusText;
	
	public GameObject editMenu4;
	public SpriteText loginText;
	
	/// <summary>
	/// Set from the server reply body; only 1 counts as success.
	/// </summary>
	private int errorCode;
	private string formText = "";
	

	public virtual void Start ()
	{
		// The coroutine only sets the flag and starts the first tween, then ends. The blink keeps
		// going through the tweens' oncomplete callbacks, so it is started once here.
		StartCoroutine( CursorOn() );
		activeField = "userNameField"; // start with username active
		
	}
	
	public virtual void FixedUpdate ()
	{
		// Only the active field's label is rewritten each step. Focus is reassigned whenever
		// something else holds it, so key input keeps going to the active field.
		if( activeField == "userNameField" ) { // if user name field is active
			if( cursorOn ) {
				userNameDisplayedText.Text = userNameText.Text + "I";
			} else {
				userNameDisplayedText.Text = userNameText.Text;
			}
			
			if( UIManager.instance.FocusObject != newUserName ) {
				UIManager.instance.FocusObject = newUserName;
			}
			
		} else if( activeField == "userEmailField" ) { // email text field active
			if( cursorOn ) {
				userEmailDisplayedText.Text = userEmailText.Text + "I";
			} else {
				userEmailDisplayedText.Text = userEmailText.Text;
			}
			
			if( UIManager.instance.FocusObject != newUserEmail ) {
				UIManager.instance.FocusObject = newUserEmail;
			}
			
		} else if( activeField == "userEmailRepeatField" ) { // email repeat field active
			if( cursorOn ) {
				userEmailRepeatDisplayedText.Text = userEmailRepeatText.Text + "I";
			} else {
				userEmailRepeatDisplayedText.Text = userEmailRepeatText.Text;
			}
			
			if( UIManager.instance.FocusObject != newUserEmailRepeat ) {
				UIManager.instance.FocusObject = newUserEmailRepeat;
			}
		}		
	}
	
	/// <summary>
	/// Both the inputs and the sprite texts are cleared, because AcceptNewUserInput validates the
	/// sprite texts, not the inputs.
	/// </summary>
	public virtual void StartNewUser ()
	{
		newUserName.Text = "";
		newUserEmail.Text = "";
		newUserEmailRepeat.Text = "";
		
		userNameText.Text = "";
		userEmailText.Text = "";
		userEmailRepeatText.Text = "";
	}
	
	public virtual IEnumerator CursorOn ()
	{
		cursorOn = true;
		// The 0 to 1 value over 0.3 s serves only as a timer. Its completion calls CursorOff,
		// which starts the same timer back to CursorOn, so the two alternate with no end.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "CycleUpdate", "oncomplete", "CursorOff"));
		yield return null;
	}
	
	public virtual void CursorOff ()
	{
		cursorOn = false;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "CycleUpdate", "oncomplete", "CursorOn"));
	}
	
	/// <summary>
	/// FixedUpdate refreshes only the active label, so the two labels being left are reset here to
	/// plain text. Otherwise an "I" could stay stuck on them.
	/// </summary>
	public virtual void SwitchToUserName ()
	{
		activeField = "userNameField";
		
		userEmailRepeatDisplayedText.Text = userEmailRepeatText.Text;
		userEmailDisplayedText.Text = userEmailText.Text;
	}
	
	public virtual void SwitchToEmail ()
	{
		activeField = "userEmailField";
		
		userNameDisplayedText.Text = userNameText.Text;
		userEmailRepeatDisplayedText.Text = userEmailRepeatText.Text;
	}
	
	public virtual void SwitchToRepeatEmail ()
	{
		activeField = "userEmailRepeatField";
		
		userNameDisplayedText.Text = userNameText.Text;
		userEmailDisplayedText.Text = userEmailText.Text;
	}
	
	
	/// <summary>
	/// Checks run in order: an empty name first moves focus back to the name field. Then either
	/// email being empty, or the two differing, shows the mismatch notice. The comparison is exact
	/// and case-sensitive, so "a@b" and "A@b" count as different. Only when every check passes is
	/// the request sent.
	/// </summary>
	public virtual void AcceptNewUserInput ()
	{
		if( userNameText.Text == "" ) {
			activeField = "userNameField";
			userEmailRepeatDisplayedText.Text = userEmailRepeatText.Text;
		}
	
		else if( userEmailText.Text == "" || userEmailRepeatText.Text == "" || userEmailText.Text != userEmailRepeatText.Text ) {
			emailsDontMatch.SetActiveRecursively(true);
			print("Emails don't match!");
		}
		
		else {
			StartCoroutine(SubmitNewUser());
		}
	}
	
	public virtual IEnumerator SubmitNewUser ()
	{		
		print("Submitting new user now");
		
		// The form items are hidden while the request runs, so it cannot be submitted twice.
		newUserMenuItems.SetActiveRecursively(false);
		newUserStatusText.Text = "Registering user...";

		WWWForm form = new WWWForm();
		form.AddField("check", "CHECK_KEY_PLACEHOLDER");
		
		// The posted values come from the input fields themselves, not from the display labels.
		form.AddField("user", newUserName.Text);
		form.AddField("email", newUserEmail.Text);
		
		WWW w = new WWW("http://www.game-server.example/bbb/php/newUser.php", form);
		float timeOut = Time.time + 5;
		
		bool loopNow = true;
		// Polls once a frame until the request finishes or the deadline passes. If started at
		// Time.time 10.0, the loop ends by the first frame after 15.0 at the latest.
		while(loopNow) {
			if( w.isDone || timeOut < Time.time ) {
				loopNow = false;
			}
			yield return null; // null means wait for a frame
		}
		
		print("PROCESSED!");
		
		// check to see if anything went wrong
		if( timeOut <= Time.time || w.error != null ) {
			// The time test comes first, so a reply that lands only after the deadline is still
			// handled as a timeout.
			if( timeOut <= Time.time )
				print("Timed out");
			else
				print("failed to connect");

			w.Dispose();
			newUserStatusText.Text = "Can't connect to database.";
			yield return new WaitForSeconds(2);
			
			newUserStatusText.Text = "";
			newUserMenuItems.SetActiveRecursively(true);
			
			yield break;
		}
		
		if(w.error == null){
			formText = w.text;
			w.Dispose();
			print("Error code from login verification: " + formText);
		
			// The reply body is a plain integer; anything else counts as code 0, not registered.
			int.TryParse(formText, out errorCode);
			
		}
		
		// Any other code, including the 0 produced by an unparseable body, is shown as a taken
		// user name.
		if( errorCode == 1 ) { // logged in
			print("YES!");
			newUserStatusText.Text = "Registered!";
			
			PlayerPrefs.SetInt("loggedIn", 1);
			PlayerPrefs.SetString("userName", newUserName.Text);
			PlayerPrefs.SetString("userEmail", newUserEmail.Text);
			
			yield return new WaitForSeconds(2);
			// After the two-second message, editMenu4 is shown at a small scale and the login
			// label switches to "LOG OUT". Then the whole form object is deactivated.
			editMenu4.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);	
			loginText.Text = "LOG OUT";
			
			this.gameObject.SetActiveRecursively(false);
			
		} else { // not logged in
			
			newUserStatusText.Text = "That user name has already been taken.";
			yield return new WaitForSeconds(2);

			newUserStatusText.Text = "";
			newUserMenuItems.SetActiveRecursively(true);
			
			print("nope");
		}
	}
	
}
