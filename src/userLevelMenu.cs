using UnityEngine;
using System.Collections;

[System.Serializable]
public class userLevelMenu : MonoBehaviour
{
    public bool usingDLC;
}
