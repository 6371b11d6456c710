/*
 * Runs an object's appear, catch, release and pause behaviour through tweens on this object and
 * animations on ki and magnetBase. ShowMagnet animates it in and enables its collider only when
 * the scale tween ends. RobotSnagged plays the snap-up clips and remembers the robot, and
 * RobotFreed sends that robot "ExitMagnet" before DiscardMagnet shrinks the object and destroys
 * it. FixedUpdate watches gc.gameplayPaused and calls PauseMagnet or UnpauseMagnet once per
 * change; these freeze and restore three animation speeds.
 */
using System;
using UnityEngine;

[Serializable]
public class magnet : MonoBehaviour
{
    public GameObject ki;
    public GameObject magnetBase;
    /// <summary>
    /// True once the current pause has been applied, so FixedUpdate acts only when
    /// gc.gameplayPaused changes and not on every step.
    /// </summary>
    public bool magnetPaused;
    /// <summary>
    /// When true, PauseMagnet and UnpauseMagnet leave the animation speeds untouched.
    /// </summary>
    public bool magnetUsed;
    public gc gc;
    /// <summary>
    /// Set by RobotSnagged. RobotFreed sends its message to this object rather than to its own
    /// argument, so RobotSnagged has to run before RobotFreed.
    /// </summary>
    private GameObject robotCaught;
    /// <summary>
    /// Speeds saved by PauseMagnet. A value of 0 means nothing was saved, so UnpauseMagnet skips
    /// that clip.
    /// </summary>
    private float magnetSnapUpSpeed;
    private float magnetMoveToStartSpeed;
    private float magnetBaseSnapUpSpeed;

    public magnet()
    {
    }

    public virtual void Start()
    {
        this.magnetPaused = false;
        this.magnetSnapUpSpeed = 0f;
        this.magnetMoveToStartSpeed = 0f;
        this.magnetBaseSnapUpSpeed = 0f;
        this.magnetUsed = false;
    }

    public virtual void FixedUpdate()
    {
        if (gc.gameplayPaused)
        {
            if (!this.magnetPaused)
            {
                this.magnetPaused = true;
                this.PauseMagnet();
            }
        }
        else if (this.magnetPaused)
        {
            this.magnetPaused = false;
            this.UnpauseMagnet();
        }
    }

    public virtual void ShowMagnet()
    {
        this.ki.active = true;
        this.magnetBase.active = true;
        this.ki.animation.Play("magnetMoveToStart");
        // MoveFrom starts the object 0.5 local units off on z and moves it back to its current
        // place over 0.75 s. Rotation and scale start after 0.25 s, so the scale tween ends at
        // 0.65 s and its oncomplete calls MagnetReady.
        iTween.MoveFrom(this.gameObject, iTween.Hash("position", new Vector3(0f, 0f, -0.5f), "time", 0.75f, "islocal", true));
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.3f, "islocal", true, "easetype", "easeoutback", "delay", 0.25f));
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.4f, "easetype", "easeoutback", "delay", 0.25f, "oncomplete", "MagnetReady"));
    }

    public virtual void MagnetReady()
    {
        // The only place the collider is enabled, so collisions start only after the show tweens
        // finish; HideMagnet and PlayMagnetAnim switch it off again.
        this.collider.enabled = true;
    }

    public virtual void HideMagnet()
    {
        this.ki.active = false;
        this.magnetBase.active = false;
        this.collider.enabled = false;
    }

    public virtual void PlayMagnetAnim()
    {
        this.ki.animation.Play();
        this.magnetBase.animation.Play();
        this.collider.enabled = false;
    }

    public virtual void DiscardMagnet()
    {
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(90f, 0f, 0f), "time", 0.4f, "islocal", true, "easetype", "easeinback", "delay", 0.25f));
        // After a 0.25 s delay the object turns to 90 degrees on x and shrinks to zero; KillSelf
        // runs when the 0.45 s scale tween completes.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.45f, "easetype", "easeinback", "delay", 0.25f, "oncomplete", "KillSelf"));
    }

    public virtual void KillSelf()
    {
        // Stops any tweens still running on the object before destroying it.
        iTween.Stop(this.gameObject);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void RobotSnagged(GameObject theRobot)
    {
        this.ki.animation.Play("magnetSnapUp");
        this.magnetBase.animation.Play("magnetBaseSnapUp");
        // Renames the object, so anything that looks it up by the old name no longer finds it
        // after a catch.
        this.gameObject.name = "magnetFull";
        this.robotCaught = theRobot;
    }

    public virtual void RobotFreed(GameObject theRobot)
    {
        this.robotCaught.SendMessage("ExitMagnet");
        this.DiscardMagnet();
    }

    public virtual void RobotHelperEnters(GameObject theRobot)
    {
    }

    public virtual void PauseMagnet()
    {
        if (!this.magnetUsed)
        {
            // A speed is saved only while it is non-zero, so a second pause without an unpause
            // does not overwrite the saved speed with 0.
            if (this.ki.animation["magnetSnapUp"].speed != 0f)
            {
                this.magnetSnapUpSpeed = this.ki.animation["magnetSnapUp"].speed;
                this.ki.animation["magnetSnapUp"].speed = 0f;
            }
            if (this.ki.animation["magnetMoveToStart"].speed != 0f)
            {
                this.magnetMoveToStartSpeed = this.ki.animation["magnetMoveToStart"].speed;
                this.ki.animation["magnetMoveToStart"].speed = 0f;
            }
            if (this.magnetBase.animation["magnetBaseSnapUp"].speed != 0f)
            {
                this.magnetBaseSnapUpSpeed = this.magnetBase.animation["magnetBaseSnapUp"].speed;
                this.magnetBase.animation["magnetBaseSnapUp"].speed = 0f;
            }
        }
    }

    public virtual void UnpauseMagnet()
    {
        if (!this.magnetUsed)
        {
            // Restores only clips with a saved non-zero speed. The saved values are not cleared
            // afterwards.
            if (this.magnetSnapUpSpeed != 0f)
            {
                this.ki.animation["magnetSnapUp"].speed = this.magnetSnapUpSpeed;
            }
            if (this.magnetMoveToStartSpeed != 0f)
            {
                this.ki.animation["magnetMoveToStart"].speed = this.magnetMoveToStartSpeed;
            }
            if (this.magnetBaseSnapUpSpeed != 0f)
            {
                this.magnetBase.animation["magnetBaseSnapUp"].speed = this.magnetBaseSnapUpSpeed;
            }
        }
    }
}
