using UnityEngine;
using System.Collections;

// The tile palette: one icon a tile, named "tile" and the tile's code.
[System.Serializable]
public class editorSelectionMenu : MonoBehaviour
{
    public editorController editorScript;

    public virtual void ShowMenu()
    {
        gameObject.SetActiveRecursively(true);
        editorController.selectionActive = true;
    }

    public virtual void ChooseTile(GameObject icon)
    {
        editorScript.currentTile = int.Parse(icon.name.Substring(4));
        UpdateTileIcon(editorScript.currentTile);
        HideMenu();
    }

    // The tile-select button shows the icon of the tile in hand.
    public virtual void UpdateTileIcon(int tile)
    {
        Transform icon = transform.Find("tile" + tile);
        editorScript.tileSelectIcon.renderer.material.mainTexture = icon.renderer.material.mainTexture;
    }

    public virtual void HideMenu()
    {
        editorController.selectionActive = false;
        gameObject.SetActiveRecursively(false);
    }
}
