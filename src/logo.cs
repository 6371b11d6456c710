/*
 * Makes this object drift and bounce off the screen edges. Start picks a random step per axis,
 * scaled by initialDirection. Each fixed step converts the position to screen pixels; within 90
 * pixels of the left or right edge, or 70 of the bottom or top, it picks a new random step of 0.01
 * to 0.03 world units pointing back inward. Both steps are then added to the position.
 */
using System;
using UnityEngine;

[Serializable]
public class logo : MonoBehaviour
{
    private Vector3 logoPosition;
    public float initialDirection;
    private float xDir;
    private float yDir;
    private Camera mainCamera;

    public virtual void Start()
    {
        this.mainCamera = Camera.main;
        // A negative initialDirection gives steps in the negative direction. A value of 0 gives
        // zero steps, so the object stays still unless it starts near an edge.
        this.xDir = UnityEngine.Random.Range(this.initialDirection * 0.01f, this.initialDirection * 0.03f);
        this.yDir = UnityEngine.Random.Range(this.initialDirection * 0.01f, this.initialDirection * 0.03f);
    }

    public virtual void FixedUpdate()
    {
        this.logoPosition = this.mainCamera.WorldToScreenPoint(new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -this.mainCamera.transform.position.z));
        if (this.logoPosition.x <= 90f)
        {
            this.xDir = UnityEngine.Random.Range(0.01f, 0.03f);
        }
        if (this.logoPosition.x >= (Screen.width - 90))
        {
            this.xDir = UnityEngine.Random.Range(-0.01f, -0.03f);
        }
        if (this.logoPosition.y <= 70f)
        {
            this.yDir = UnityEngine.Random.Range(0.01f, 0.03f);
        }
        if (this.logoPosition.y >= (Screen.height - 70))
        {
            this.yDir = UnityEngine.Random.Range(-0.01f, -0.03f);
        }
        this.transform.position = new Vector3(this.transform.position.x + this.xDir, this.transform.position.y, this.transform.position.z);
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + this.yDir, this.transform.position.z);
    }
}
