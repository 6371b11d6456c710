using UnityEngine;
using System.Collections;

[System.Serializable]
public class computer : MonoBehaviour
{
    public virtual void UpdateScreenColor(int color)
    {
    }
}
