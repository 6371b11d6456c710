/*
 * Stores a tube beam piece's signed direction and its place in the tube; ReverseDirection negates
 * only the direction and leaves position as it was.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tubeBeam : MonoBehaviour
{
    public int direction;
    public int position;
    public virtual void SetDirection(int newDirection)
    {
        this.direction = newDirection;
    }
    // 1 top, 0 midway, -1 bottom piece.
    public virtual void SetPosition(int newPosition)
    {
        this.position = newPosition;
    }
    public virtual void ReverseDirection()
    {
        this.direction = -this.direction;
    }
}
