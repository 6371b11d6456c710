/*
 * Switches a zapper on and off: TurnOn and TurnOff keep zapperOn, the beam and the collider in
 * step, and while on, FixedUpdate asks gc each physics step to check the zapper's cell.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class zapper : MonoBehaviour
{
    public GameObject beam;
    public gc gc;
    public bool zapperOn;
    public virtual void Start()
    {
        GameObject gcObject = GameObject.Find("gameController");
        if (gcObject)
        {
            this.gc = (gc)gcObject.GetComponent("gc");
        }
    }
    // While on, whoever is in the zapper's cell is zapped, until the level is over (14 is the zapper's tile code).
    public virtual void FixedUpdate()
    {
        // The check repeats every step, so anything entering the cell while the zapper is on is
        // still caught.
        if ((this.zapperOn && this.gc) && !gc.gameplayPaused && gc.playerObject && this.gc.gameStatus == 0)
        {
            // The cell is position over 4 and 7, rounded: a zapper at (8, 21) checks cell (2, 3).
            this.gc.CheckForCollision(14, (int)Mathf.Round(this.transform.position.x / 4), (int)Mathf.Round(this.transform.position.y / 7));
        }
    }
    public virtual void TurnOn()
    {
        this.zapperOn = true;
        this.beam.active = true;
        // The collider is optional; without one the zapper still switches its beam.
        if (this.collider)
        {
            this.collider.enabled = true;
        }
    }
    public virtual void TurnOff()
    {
        this.zapperOn = false;
        this.beam.active = false;
        if (this.collider)
        {
            this.collider.enabled = false;
        }
    }
}
