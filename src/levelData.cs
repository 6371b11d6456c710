using UnityEngine;
using System.Collections;

// The level in play and the user-level list, kept across scenes on the "levelData" object.
[System.Serializable]
public class levelData : MonoBehaviour
{
    public static int[,,] tileData = new int[23, 9, 5];
    public static bool levelActive;
    public static bool playingCustomLevel;
    public static int customLevelNumber;
    public static int totalUserLevels;
    public static UserLevelFields[] userLevels = new UserLevelFields[0];
    public static string currentLevel = "";

    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
