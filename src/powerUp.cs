/*
 * Runs a tool station's timed effect. PlayAnim reads the station's own cell from gc.tileData and,
 * for the timed tools, loads timeLeft. FixedUpdate counts timeLeft down while play is unpaused
 * and, on reaching zero, clears it and asks gc to undo the effect. The flare, screen and decoy are
 * child objects switched by direct calls.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The tool station. Used (PlayAnim), a scare (23), sleep (24) or decoy (26) station holds its
/// effect for the seconds in tileData layer 2; KillAllTimers ends it early when another station
/// takes over. The hammer (22) and magnet (25) are its children.
/// </summary>
[System.Serializable]
public class powerUp : MonoBehaviour
{
    public GameObject flare;
    public GameObject screen;
    public GameObject decoy;
    public gc gc;
    private int tool;
    /// <summary>
    /// Seconds left on the running effect; zero or less means none, so FixedUpdate does nothing.
    /// </summary>
    private float timeLeft;
    public virtual void Start()
    {
        GameObject gcObject = GameObject.Find("gameController");
        if (gcObject)
        {
            this.gc = (gc)gcObject.GetComponent("gc");
        }
        this.flare.active = false;
        this.decoy.active = false;
    }
    public virtual void FixedUpdate()
    {
        if (this.timeLeft > 0 && !gc.gameplayPaused)
        {
            this.timeLeft = this.timeLeft - Time.deltaTime;
            // KillAllTimers runs first, so timeLeft is already zero and the decoy hidden before gc
            // undoes the effect.
            if (this.timeLeft <= 0)
            {
                this.KillAllTimers();
                if (this.tool == 23)
                {
                    this.gc.UnscareRobots(this.gameObject);
                }
                else if (this.tool == 24)
                {
                    this.gc.ExitSleep(this.gameObject);
                }
                else if (this.tool == 26)
                {
                    this.gc.HideDecoy(this.gameObject);
                }
            }
        }
    }
    public virtual void TurnOnFlare()
    {
        this.flare.active = true;
    }
    public virtual void TurnOffFlare()
    {
        this.flare.active = false;
    }
    // Screens 0..6 are the tools 21..27, side by side on the screen's texture.
    public virtual void SelectScreen(int type)
    {
        // Each screen is a seventh of the texture width: type 3 gives an offset of 3/7, about
        // 0.43.
        this.screen.renderer.material.mainTextureOffset = new Vector2(type / 7f, 0);
    }
    public virtual void ShowDecoy(float playerX)
    {
        this.decoy.active = true;
        // The decoy keeps the station's height and depth and takes only the player's x.
        this.decoy.transform.position = new Vector3(playerX, this.transform.position.y, this.transform.position.z);
        this.gc.ShowDecoy(this.gameObject);
    }
    public virtual void PlayAnim()
    {
        // Cells are 4 units wide and 7 tall: a station at (12.1, 14) reads cell (3, 2).
        int x = (int)Mathf.Round(this.transform.position.x / 4);
        int y = (int)Mathf.Round(this.transform.position.y / 7);
        this.animation.Play();
        this.flare.active = false;
        this.tool = gc.tileData[x, y, 0];
        if (this.tool == 23)
        {
            this.gc.ScareRobots(this.gameObject);
        }
        else if (this.tool == 24)
        {
            this.gc.EnterSleep(this.gameObject);
        }
        // The decoy gets its seconds here but is switched on only by ShowDecoy; other tools get no
        // timer.
        if (this.tool == 23 || this.tool == 24 || this.tool == 26)
        {
            this.timeLeft = gc.tileData[x, y, 2];
        }
    }
    public virtual void KillAllTimers()
    {
        // With timeLeft at zero the countdown stops, so an effect ended here gets no undo call
        // from FixedUpdate.
        this.timeLeft = 0;
        this.decoy.active = false;
    }
}
