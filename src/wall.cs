using UnityEngine;
using System.Collections;

[System.Serializable]
public class wall : MonoBehaviour
{
    // A meteor breaks the wall: the cell becomes floor, and the player it held runs on.
    public virtual void BreakWall(int direction)
    {
        gc.tileData[(int)Mathf.Round(this.transform.position.x / 4), (int)Mathf.Round(this.transform.position.y / 7), 0] = 1;
        this.collider.enabled = false;
        if (gc.playerObject)
        {
            gc.playerObject.SendMessage("CollisionCleared", (int)this.transform.position.x);
        }
        this.gameObject.SetActiveRecursively(false);
    }
}
