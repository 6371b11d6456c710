using UnityEngine;
using System.Collections;

[System.Serializable]
public class editorSelectionMenu : MonoBehaviour
{
    public virtual void UpdateTileIcon(int tile)
    {
    }

    public virtual void HideMenu()
    {
    }
}
