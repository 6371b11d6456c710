/*
 * Shows a hammer by rotating and scaling it into place with iTween, then enables its collider once
 * it is in place. SwingHammer plays the animation, turns the collider off, plays a sound after 0.1
 * seconds, and after 0.75 seconds shrinks the hammer and destroys it. FixedUpdate freezes the
 * "Take 1" clip while gc.gameplayPaused is set and restores the saved speed afterward.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
public class hammer : MonoBehaviour
{
    public GameObject hi;
    public GameObject hammerBase;
    public gc gc;
    public bool hammerPaused;
    /// <summary>
    /// Speed of "Take 1" saved at pause; 0 means there is nothing to restore.
    /// </summary>
    public float hammerSpeed;
    public virtual void Start()
    {
        this.hammerPaused = false;
        this.hammerSpeed = 0;
    }
    public virtual void FixedUpdate()
    {
        // global:: is needed because the field named gc hides the class gc inside this class.
        if (global::gc.gameplayPaused)
        {
            if (!this.hammerPaused)
            {
                this.hammerPaused = true;
                // A clip already at speed 0 is left as it is, and no speed is saved.
                if (this.hi.animation["Take 1"].speed != 0)
                {
                    this.hammerSpeed = this.hi.animation["Take 1"].speed;
                    this.hi.animation["Take 1"].speed = 0;
                }
            }
        }
        else
        {
            if (this.hammerPaused)
            {
                this.hammerPaused = false;
                if (this.hammerSpeed != 0)
                {
                    this.hi.animation["Take 1"].speed = this.hammerSpeed;
                }
            }
        }
    }
    public virtual void ShowHammer()
    {
        this.hi.active = true;
        this.hammerBase.active = true;
        // The collider turns on in HammerReady, after the 0.25 second delay plus the 0.5 second
        // rotation.
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.5f, "islocal", true, "easetype", "easeoutback", "oncomplete", "HammerReady", "delay", 0.25f));
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easetype", "easeoutback", "delay", 0.25f));
    }
    public virtual void HideHammer()
    {
        this.hi.active = false;
        this.hammerBase.active = false;
        this.collider.enabled = false;
    }
    public virtual void HammerReady()
    {
        this.collider.enabled = true;
    }
    public virtual void SwingHammer()
    {
        this.hi.animation.Play();
        // The collider is turned off before the two ValueTo timers start; the short one triggers
        // PlaySound and the long one RemoveHammer.
        this.collider.enabled = false;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.75f, "onupdate", "HammerUpdate", "oncomplete", "RemoveHammer"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.1f, "onupdate", "HammerUpdate", "oncomplete", "PlaySound"));
    }
    public virtual void HammerUpdate(float theVal)
    {
    }
    public virtual void PlaySound()
    {
        // The pitch varies by up to 5% on each swing.
        this.audio.pitch = Random.Range(0.95f, 1.05f);
        this.audio.Play();
    }
    public virtual void RemoveHammer()
    {
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(90, 0, 0), "time", 0.4f, "islocal", true, "easetype", "easeinback"));
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.45f, "easetype", "easeinback", "oncomplete", "KillSelf"));
    }
    public virtual void TEST(float theVal)
    {
        print("crusing " + theVal);
    }
    public virtual void KillSelf()
    {
        // Stopping its tweens first keeps them from calling into a destroyed object.
        iTween.Stop(this.gameObject);
        Destroy(this.gameObject);
    }
    public virtual void Main()
    {
    }
}
