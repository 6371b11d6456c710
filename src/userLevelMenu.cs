using UnityEngine;
using System.Collections;
using UnityScript.Lang;

// The user levels from the game's server: one shown at a time (name, author, ranking and its
// preview); a level with DLC tiles (usingDLC) is not played.
[System.Serializable]
public class userLevelMenu : MonoBehaviour
{
    public bool usingDLC;

    public levelTileIcons levelTileIconsScript;
    public SpriteText levelNameText;
    public SpriteText levelAuthorText;
    public SpriteText levelRankingText;
    public SpriteText statusText;

    // One level a line, UserLevelFields' fields in its constructor's order, "|" between them.
    public virtual IEnumerator StartUserLevels()
    {
        statusText.Text = "Loading levels...";
        WWWForm form = new WWWForm();
        form.AddField("check", "CHECK_KEY_PLACEHOLDER");
        WWW w = new WWW("http://www.game-server.example/bbb/php/userLevels.php", form);
        float timeOut = Time.time + 5;
        while (!w.isDone && Time.time < timeOut)
        {
            yield return null;
        }
        if (!w.isDone || w.error != null)
        {
            statusText.Text = "Can't connect to database.";
            yield break;
        }
        ArrayList levels = new ArrayList();
        foreach (string line in w.text.Split('\n'))
        {
            string[] f = line.Split('|');
            if (f.Length == 11)
            {
                levels.Add(new UserLevelFields(int.Parse(f[0]), f[1], int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]), int.Parse(f[5]), f[6], f[7], int.Parse(f[8]), int.Parse(f[9]), f[10]));
            }
        }
        levelData.userLevels = (UserLevelFields[]) levels.ToArray(typeof(UserLevelFields));
        levelData.totalUserLevels = levelData.userLevels.Length;
        levelData.customLevelNumber = 0;
        statusText.Text = "";
        ShowLevel();
    }

    public virtual void ShowLevel()
    {
        if (levelData.totalUserLevels == 0)
        {
            return;
        }
        UserLevelFields level = levelData.userLevels[levelData.customLevelNumber];
        levelNameText.Text = level.name;
        levelAuthorText.Text = "BY " + level.author;
        levelRankingText.Text = "RANKING " + level.ranking;
        usingDLC = NeedsDLC(level.levelData);
        levelTileIconsScript.UpdateTiles(level.levelData);
        statusText.Text = usingDLC ? "DLC NEEDED" : "";
    }

    public virtual void NextLevel()
    {
        if (levelData.totalUserLevels > 0)
        {
            levelData.customLevelNumber = (levelData.customLevelNumber + 1) % levelData.totalUserLevels;
        }
        ShowLevel();
    }

    public virtual void PreviousLevel()
    {
        if (levelData.totalUserLevels > 0)
        {
            levelData.customLevelNumber = (levelData.customLevelNumber + levelData.totalUserLevels - 1) % levelData.totalUserLevels;
        }
        ShowLevel();
    }

    // A level needs the DLC when a cell's tile is 12 to 25; the tile is read as levelManager
    // reads it, without the actor in the hundreds and the robot's facing in the sign.
    public static bool NeedsDLC(string level)
    {
        string[] f = level.Split(',');
        for (int i = 0; i < f.Length; i += 5)
        {
            int tile = Mathf.Abs(UnityBuiltins.parseInt(f[i])) % 100;
            if (tile >= 12 && tile <= 25) return true;
        }
        return false;
    }

    // Plays the level shown as gc.PlayNextCustomLevel and gc.PlayNewLevel do. The level is shown
    // again first, so its own DLC check is the one that counts.
    public virtual void PlayLevel()
    {
        ShowLevel();
        if (levelData.totalUserLevels == 0 || usingDLC)
        {
            return;
        }
        UserLevelFields level = levelData.userLevels[levelData.customLevelNumber];
        levelData.playingCustomLevel = true;
        PlayerPrefs.SetString("editorInUse", "false");
        PlayerPrefs.SetInt(level.lid + "_played", 1);
        PlayerPrefs.SetString("userLevel", level.levelData);
        PlayerPrefs.SetString("currentLevel", "userLevel");
        levelData.ReadLevel(level.levelData);
        iTween.Destructor();
        Application.LoadLevel("testLevel");
    }
}
