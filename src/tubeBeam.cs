using UnityEngine;
using System.Collections;

[System.Serializable]
public class tubeBeam : MonoBehaviour
{
    public int direction;
}
