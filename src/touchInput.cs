using UnityEngine;
using System.Collections;

/// <summary>
/// The level's input object: the drag state the player reads and clears, and the scene loads the
/// in-game menus start on it (they deactivate themselves first).
/// </summary>
[System.Serializable]
public class touchInput : MonoBehaviour
{
    public static int directionFound;
    public static Vector2 controllerStart;
    public static Vector2 controllerDrag;

    public GameObject loadingText;
    public SpriteText loadingPercentText;
    public gc gc;
    public GameObject inGameMenu;

    /// <summary>
    /// Escape during play pauses the level and opens the pause menu; the menu's button 1 resumes.
    /// </summary>
    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !gc.gameplayPaused && this.gc.gameStatus == 0)
        {
            this.gc.PauseGameplay();
            inGameMenu.SetActiveRecursively(true);
            inGameMenu.SendMessage("StartMenu");
        }
    }

    public virtual IEnumerator LoadLevel(string scene)
    {
        AsyncOperation async = Application.LoadLevelAsync(scene);
        loadingText.SetActiveRecursively(true);
        while (!async.isDone)
        {
            loadingPercentText.Text = Mathf.RoundToInt(async.progress * 100) + "%";
            yield return null;
        }
    }

    /// <summary>
    /// Pausing and unpausing drop any drag in progress, so it does not move the player afterwards.
    /// </summary>
    public virtual void DragControllerOn()
    {
        directionFound = 0;
        controllerStart = controllerDrag;
    }

    public virtual void DragControllerOff()
    {
        directionFound = 0;
        controllerStart = controllerDrag;
    }
}
