using UnityEngine;
using System.Collections;

[System.Serializable]
public class door : MonoBehaviour
{
    public gc gc;
    public virtual void Start()
    {
        GameObject gcObject = GameObject.Find("gameController");
        if (gcObject)
        {
            this.gc = (gc)gcObject.GetComponent("gc");
        }
    }
    // A closed door blocks: its collider is on. (The editor's doors have no collider.)
    public virtual void CloseDoor()
    {
        if (this.collider)
        {
            this.collider.enabled = true;
        }
    }
    // The switched-off collider sends no exit, so the player it held is told to run on.
    public virtual void OpenDoor()
    {
        if (this.collider)
        {
            this.collider.enabled = false;
            if (gc.playerObject)
            {
                gc.playerObject.SendMessage("CollisionCleared", (int)this.transform.position.x);
            }
        }
    }
    /// <summary>
    /// A meteor breaks the door: the cell becomes floor, so later presses of its group pass it by,
    /// and its colour indicator goes.
    /// </summary>
    public virtual void BreakDoor(int direction)
    {
        int x = (int)Mathf.Round(this.transform.position.x / 4);
        int y = (int)Mathf.Round(this.transform.position.y / 7);
        gc.tileData[x, y, 0] = 1;
        this.gc.DestroyColorIndicator(this.transform.position);
        this.OpenDoor();
        this.gameObject.SetActiveRecursively(false);
    }
}
