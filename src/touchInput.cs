using UnityEngine;
using System.Collections;

[System.Serializable]
public class touchInput : MonoBehaviour
{
    public static int directionFound;
    public static Vector2 controllerStart;
    public static Vector2 controllerDrag;

    public virtual IEnumerator LoadLevel(string scene)
    {
        yield return null;
    }
}
