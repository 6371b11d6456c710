using UnityEngine;
using System.Collections;

[System.Serializable]
public class computer : MonoBehaviour
{
    public GameObject screen;
    public GameObject flare;
    public GameObject stopwatch;
    public GameObject smoke;
    public GameObject timerIcon;
    public gc gc;
    private GameObject playerObject;
    private bool timerOn;
    private int group;
    public virtual void Start()
    {
        GameObject gcObject = GameObject.Find("gameController");
        if (gcObject)
        {
            this.gc = (gc)gcObject.GetComponent("gc");
        }
        this.flare.active = false;
    }
    /// <summary>
    /// A running timer counts down gc.timers[group, 0] to exactly 0 (the timer icon removes itself
    /// then) and switches the group back; it is held while gameplay is paused.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (this.timerOn && !gc.gameplayPaused)
        {
            gc.timers[this.group, 0] = Mathf.Max(gc.timers[this.group, 0] - Time.deltaTime, 0);
            if (gc.timers[this.group, 0] == 0)
            {
                this.timerOn = false;
                this.gc.ProcessComputerPress(this.group);
                this.collider.enabled = true;
            }
        }
    }
    public virtual void UpdateScreenColor(int color)
    {
        this.screen.renderer.material.color = colorIndicator.groupColors[color];
    }
    public virtual void AddPlayerObject(GameObject player)
    {
        this.playerObject = player;
    }
    public virtual void TurnOnFlare()
    {
        this.flare.active = true;
    }
    public virtual void TurnOffFlare()
    {
        this.flare.active = false;
    }
    public virtual void PlayHitAnimation()
    {
        this.animation.Play();
    }
    public virtual void HideStopwatch()
    {
        this.stopwatch.active = false;
    }
    public virtual void HideSmoke()
    {
        this.smoke.active = false;
    }
    /// <summary>
    /// A timer computer switches its group for the given seconds and is switched off meanwhile, so
    /// the player lets go of it (UpdateDisabledComputer).
    /// </summary>
    public virtual void StartTimer(int seconds)
    {
        this.group = gc.tileData[(int)Mathf.Round(this.transform.position.x / 4), (int)Mathf.Round(this.transform.position.y / 7), 1];
        this.gc.ProcessComputerPress(this.group);
        gc.timers[this.group, 0] = seconds;
        gc.timers[this.group, 1] = seconds;
        GameObject icon = (GameObject)Instantiate(this.timerIcon);
        if (gc.hudCamera)
        {
            icon.transform.parent = gc.hudCamera.transform;
        }
        icon.SendMessage("UpdateColor", this.group);
        this.timerOn = true;
        this.collider.enabled = false;
        this.flare.active = false;
        if (this.playerObject)
        {
            this.playerObject.SendMessage("UpdateDisabledComputer", this.gameObject);
        }
    }
}
