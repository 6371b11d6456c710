using UnityEngine;
using System.Collections;

[System.Serializable]
public class colorIndicator : MonoBehaviour
{
    public virtual void UpdateColor(int color)
    {
    }
}
