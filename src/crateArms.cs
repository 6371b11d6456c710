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

    public virtual void Awake()
    {
        flare.active = false;
    }

    public virtual void UpdateColor(int color)
    {
        arms.renderer.material.color = colorIndicator.groupColors[color];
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
