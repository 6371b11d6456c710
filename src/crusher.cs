using UnityEngine;
using System.Collections;

[System.Serializable]
public class crusher : MonoBehaviour
{
    public gc gc;
    public bool crushing;
    public virtual void Start()
    {
        GameObject gcObject = GameObject.Find("gameController");
        if (gcObject)
        {
            this.gc = (gc)gcObject.GetComponent("gc");
        }
    }
    // While crushing, whoever is in the crusher's cell is crushed, until the level is over (16 is the crusher's tile code).
    public virtual void FixedUpdate()
    {
        if ((this.crushing && this.gc) && !gc.gameplayPaused && gc.playerObject && this.gc.gameStatus == 0)
        {
            this.gc.CheckForCollision(16, (int)Mathf.Round(this.transform.position.x / 4), (int)Mathf.Round(this.transform.position.y / 7));
        }
    }
    // A crushing crusher blocks like a wall; a stopped one lets the player by (its switched-off
    // collider sends no exit, so the player is told).
    public virtual void CrushNow()
    {
        this.CrushNowEditor();
        this.crushing = true;
        if (this.collider)
        {
            this.collider.enabled = true;
        }
    }
    public virtual void CrushNowEditor()
    {
        this.animation.Play();
    }
    public virtual void StopCrusher()
    {
        this.animation.Stop();
        this.crushing = false;
        if (this.collider)
        {
            this.collider.enabled = false;
            if (gc.playerObject)
            {
                gc.playerObject.SendMessage("CollisionCleared", (int)this.transform.position.x);
            }
        }
    }
}
