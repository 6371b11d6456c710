/*
 * Keeps a pole's direction as a signed integer; ReverseDirection negates it, so 1 becomes -1 and
 * back.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class poleController : MonoBehaviour
{
    public int direction;
    public virtual void SetDirection(int newDirection)
    {
        this.direction = newDirection;
    }
    public virtual void ReverseDirection()
    {
        this.direction = -this.direction;
    }
}
