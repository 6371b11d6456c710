using UnityEngine;
using System.Collections;

[System.Serializable]
public class crateArms : MonoBehaviour
{
    public virtual void UpdateColor(int color)
    {
    }
}
