using UnityEngine;
using System.Collections;

// The editor's taps: a grid cell gets the tile in hand (add mode) or is erased (delete mode), the
// mode buttons change the mode, the tile-select button opens the palette, the menu button the
// editor's menu, whose save button asks for a name (nameLevel) and saves the level to a slot, and
// whose new-user button opens the sign-up form (newUser).
[System.Serializable]
public class editorTouchManager : MonoBehaviour
{
    public editorController editorScript;
    public editorSelectionMenu selectionMenuScript;
    public nameLevel nameLevelScript;
    public GameObject editorMenu;
    public GameObject newUserForm;

    public virtual void OnEnable()
    {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    public virtual void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    public virtual void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        GameObject tapped = PickObject(fingerPos);
        // While the palette is open only its icons answer.
        if (editorController.selectionActive)
        {
            if (tapped && tapped.transform.parent == selectionMenuScript.transform)
            {
                selectionMenuScript.ChooseTile(tapped);
            }
            return;
        }
        switch (tapped ? tapped.name : "")
        {
            case "moveButton": SetMode(editorController.modeMove); break;
            case "menuButton": SetMode(editorController.modeMenu); break;
            case "pickButton": SetMode(editorController.modePick); break;
            case "editButton": SetMode(editorController.modeEdit); break;
            case "deleteButton": SetMode(editorController.modeDelete); break;
            case "tileSelectButton":
                SetMode(editorController.modeAdd);
                selectionMenuScript.ShowMenu();
                break;
            case "playButton":
                // The play button is lit only with a player placed.
                if (editorController.playerAdded)
                {
                    PlayerPrefs.SetString("editorInUse", "true");
                    levelData.levelActive = true;
                    levelData.playingCustomLevel = false;
                    Application.LoadLevel("testLevel");
                }
                break;
            case "saveButton":
                nameLevelScript.gameObject.SetActiveRecursively(true);
                nameLevelScript.SendMessage("StartNaming");
                break;
            case "newUserButton":
                newUserForm.active = true;
                newUserForm.SendMessage("StartNewUser");
                break;
            default: TapCell(GetWorldPos(fingerPos)); break;
        }
    }

    public virtual void SetMode(int mode)
    {
        editorController.currentEditMode = mode;
        editorScript.ChangeEditorMode();
        editorMenu.active = mode == editorController.modeMenu;
    }

    public virtual void TapCell(Vector3 pos)
    {
        int x = Mathf.RoundToInt(pos.x / 4);
        int y = Mathf.RoundToInt(pos.y / 7);
        if (x < 0 || x >= editorController.maxX || y < 0 || y >= editorController.maxY)
        {
            return;
        }
        if (editorController.currentEditMode == editorController.modeAdd)
        {
            editorScript.AddObject(editorController.tileObject[x, y, 0], x, y);
        }
        else if (editorController.currentEditMode == editorController.modeDelete)
        {
            // Tile 0 is the eraser.
            int tile = editorScript.currentTile;
            editorScript.currentTile = 0;
            editorScript.AddObject(editorController.tileObject[x, y, 0], x, y);
            editorScript.currentTile = tile;
        }
    }

    // nameLevel sends this once a name is typed: the level goes to its slot, or the first free one.
    public virtual void CheckLevelSave()
    {
        int slot = editorScript.currentSaveSlot;
        if (slot == -1)
        {
            slot = 1;
            while (PlayerPrefs.HasKey(SlotKey("userLevelData", slot)))
            {
                slot++;
            }
        }
        editorScript.currentSaveSlot = slot;
        editorScript.currentLevelName = nameLevelScript.nameLevelText.Text;
        editorScript.SaveLevelData(SlotKey("userLevelData", slot));
        PlayerPrefs.SetString(SlotKey("userLevelName", slot), editorScript.currentLevelName);
        PlayerPrefs.SetInt("currentSaveSlot", slot);
        PlayerPrefs.SetString("currentLevelName", editorScript.currentLevelName);
        editorScript.UpdateLevelTested(-1);
        nameLevelScript.gameObject.SetActiveRecursively(false);
    }

    // Opens a saved slot (an EZ GUI button of the menu).
    public virtual void LoadSlot(int slot)
    {
        if (PlayerPrefs.HasKey(SlotKey("userLevelData", slot)))
        {
            editorScript.currentSaveSlot = slot;
            editorScript.currentLevelName = PlayerPrefs.GetString(SlotKey("userLevelName", slot), "[unsaved]");
            PlayerPrefs.SetInt("currentSaveSlot", slot);
            PlayerPrefs.SetString("currentLevelName", editorScript.currentLevelName);
            editorScript.StartCoroutine(editorScript.LoadLevelData(SlotKey("userLevelData", slot)));
        }
    }

    // Slots are three digits, as editorController.Start reads them: "userLevelData007".
    public virtual string SlotKey(string key, int slot)
    {
        return key + slot.ToString("000");
    }

    public virtual GameObject PickObject(Vector2 screenPos)
    {
        RaycastHit hit;
        return Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out hit) ? hit.collider.gameObject : null;
    }

    public virtual Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera _camera = Camera.main;
        return _camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, -_camera.transform.position.z));
    }
}
