using UnityEngine;
using System.Collections;

[System.Serializable]
public class wall : MonoBehaviour
{
    // A meteor breaks the wall: the cell becomes floor.
    public virtual void BreakWall(int direction)
    {
        gc.tileData[(int)Mathf.Round(this.transform.position.x / 4), (int)Mathf.Round(this.transform.position.y / 7), 0] = 1;
        this.collider.enabled = false;
        this.gameObject.SetActiveRecursively(false);
    }
}
