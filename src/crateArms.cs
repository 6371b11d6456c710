using UnityEngine;
using System.Collections;

/// <summary>
/// A pod holder ("crateCage" + colour): its arms show its colour group, and its flare lights while
/// the player carries a pod into it.
/// </summary>
[System.Serializable]
public class crateArms : MonoBehaviour
{
    public GameObject arms;
    public GameObject flare;

    // Colour groups 0 to 8, as the timer icons show them.
    public static Color[] groupColors = { new Color(0.5f, 0f, 0f), new Color(0f, 0.5f, 0f), new Color(0f, 0f, 0.5f), new Color(0.86f, 0.89f, 0f), new Color(0.64f, 0f, 0.84f), new Color(0f, 0.8f, 0.84f), new Color(0.82f, 0.82f, 0.82f), new Color(0.39f, 0.39f, 0.39f), new Color(0.5f, 0.32f, 0f) };

    public virtual void Awake()
    {
        flare.active = false;
    }

    public virtual void UpdateColor(int color)
    {
        if (color >= 0 && color < groupColors.Length)
        {
            arms.renderer.material.color = groupColors[color];
        }
    }

    public virtual void CrateCageFlareOn(GameObject theCrate)
    {
        flare.active = true;
    }

    public virtual void TurnFlareOff()
    {
        flare.active = false;
    }
}
