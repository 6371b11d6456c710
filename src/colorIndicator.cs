using UnityEngine;
using System.Collections;

[System.Serializable]
public class colorIndicator : MonoBehaviour
{
    // The colour of each group 0..8, as the timer icons show them.
    public static Color[] groupColors = new Color[] { new Color(0.5f, 0f, 0f), new Color(0f, 0.5f, 0f), new Color(0f, 0f, 0.5f), new Color(0.86f, 0.89f, 0f), new Color(0.64f, 0f, 0.84f), new Color(0f, 0.8f, 0.84f), new Color(0.82f, 0.82f, 0.82f), new Color(0.39f, 0.39f, 0.39f), new Color(0.5f, 0.32f, 0f) };
    public int color;
    public bool flashing;
    public virtual void UpdateColor(int color)
    {
        this.color = color;
        this.renderer.material.color = colorIndicator.groupColors[color];
    }
    public virtual void FixedUpdate()
    {
        if (this.flashing)
        {
            this.renderer.enabled = Mathf.Sin(Time.time * 20) > 0;
        }
    }
    // While the player stands at a computer, the indicators of its group flash.
    public virtual void FlashColorStart(int group)
    {
        if (group == this.color)
        {
            this.flashing = true;
        }
    }
    public virtual void FlashColorStop(int group)
    {
        if (group == this.color)
        {
            this.flashing = false;
            this.renderer.enabled = true;
        }
    }
    // Removes the indicator of the cell at that position (a device that is gone).
    public virtual void KillSelf(Vector3 position)
    {
        if (Mathf.Round(position.x / 4) == Mathf.Round(this.transform.position.x / 4) && Mathf.Round(position.y / 7) == Mathf.Round(this.transform.position.y / 7))
        {
            Destroy(this.gameObject);
        }
    }
}
