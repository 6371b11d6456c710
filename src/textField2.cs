/*
 * Shows an on-screen text box with OK and Cancel buttons for entering level data. ImportNow stores
 * the text under the "solution" PlayerPrefs key and hides the box and buttons again.
 */
using System;
using UnityEngine;

[Serializable]
public class textField2 : MonoBehaviour
{
	private void Start()
	{
		this.HideField();
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (this.showField)
		{
			// The box is drawn again in every GUI pass while it is shown, at a fixed screen
			// rectangle, and edits are written back into levelData.
			this.levelData = GUI.TextField(new Rect(550f, 10f, 200f, 20f), this.levelData);
		}
	}

	private void ShowField()
	{
		this.showField = true;
		this.okButton.active = true;
		this.cancelButton.active = true;
	}

	private void HideField()
	{
		this.showField = false;
		this.okButton.active = false;
		this.cancelButton.active = false;
	}

	private void ImportNow()
	{
		PlayerPrefs.SetString("solution", this.levelData);
		this.showField = false;
		this.okButton.active = false;
		this.cancelButton.active = false;
	}

	public string levelData;

	public bool showField;

	public GameObject okButton;

	public GameObject cancelButton;
}
