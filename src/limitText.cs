/*
 * Shows a level name with a blinking cursor and keeps input on the name field. Each physics step
 * copies levelNameText into myLevelNameText, appending "I" while cursorOn is true. The flag flips
 * every 0.3 seconds through two iTween value tweens whose completion callbacks call CursorOff and
 * CursorOn in turn.
 */
using System;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;

[Serializable]
public class limitText : MonoBehaviour
{
    public UITextField levelNameTextField;
    public SpriteText levelNameText;
    public SpriteText myLevelNameText;
    public bool cursorOn;
    public UIManager EZGuiManager;

    public virtual void Start()
    {
        this.StartCoroutine(this.CursorOn());
    }

    public virtual void FixedUpdate()
    {
        if (this.cursorOn)
        {
            this.myLevelNameText.Text = this.levelNameText.Text + "I";
        }
        if (!this.cursorOn)
        {
            this.myLevelNameText.Text = this.levelNameText.Text;
        }
        // On any fixed step where UIManager reports a different focus object, focus is moved back
        // to the name field, so typed input keeps going to it.
        if (!RuntimeServices.EqualityOperator(UIManager.instance.FocusObject, this.levelNameTextField))
        {
            UIManager.instance.FocusObject = this.levelNameTextField;
        }
    }

    public virtual IEnumerator CursorOn()
    {
        this.cursorOn = true;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "CycleUpdate", "oncomplete", "CursorOff"));
        yield return null;
    }

    public virtual void CursorOff()
    {
        this.cursorOn = false;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "CycleUpdate", "oncomplete", "CursorOn"));
    }
}
