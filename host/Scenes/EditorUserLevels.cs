// Scene "editor", the user-level menu (userLevelMenu) and its preview (levelTileIcons). Its
// buttons are the host's `send userLevelMenu StartUserLevels|NextLevel|PreviousLevel|PlayLevel`.
using UnityEngine;

public static partial class Scenes
{
    static partial void UserLevelMenus(GameObject menu)
    {
        userLevelMenu levels = Script<userLevelMenu>("userLevelMenu", menu);
        GameObject g = levels.gameObject;
        levelTileIcons preview = Script<levelTileIcons>("levelTileIcons", g);
        preview.icon = Prefab("icon");
        preview.userLevelMenuScript = levels;
        levels.levelTileIconsScript = preview;
        levels.levelNameText = Text("userLevelNameText", g);
        levels.levelAuthorText = Text("userLevelAuthorText", g);
        levels.levelRankingText = Text("userLevelRankingText", g);
        levels.statusText = Text("userLevelStatusText", g);
    }
}
