using UnityEngine;
using System.Collections;

[System.Serializable]
public class cameraTarget : MonoBehaviour
{
    public virtual void UpdateTarget(int direction)
    {
    }
}
