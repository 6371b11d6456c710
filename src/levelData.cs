using UnityEngine;
using System.Collections;
using UnityScript.Lang;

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

    // A level string: 23 x 9 cells, x outer, y inner, 5 ints a cell, each followed by ",".
    public static void ReadLevel(string level)
    {
        string[] f = level.Split(',');
        int i = 0;
        for (int x = 0; x < 23; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                for (int n = 0; n < 5; n++)
                {
                    tileData[x, y, n] = UnityBuiltins.parseInt(f[i++]);
                }
            }
        }
    }

    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
