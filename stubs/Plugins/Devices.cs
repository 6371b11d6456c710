// Stand-ins for outside plug-ins the game calls but that play no part here:
// Kamcord (a gameplay recorder), iCadeBinding (an iCade controller), FingerGestures (taps, raised
// by the host's `tap X Y`) and CFX_SpawnSystem (a pool of effect objects).
using UnityEngine;

public static class Kamcord
{
    public static void StartRecording() { }
    public static void StopRecording() { }
}

public static class iCadeBinding
{
    public static void setActive(bool active) { }
    public static void updateState() { }
}

public static class FingerGestures
{
    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);
    public static event FingerTapEventHandler OnFingerTap;
    /// <summary>Raised by the host for a tap at a screen position.</summary>
    public static void Tap(Vector2 position) { if (OnFingerTap != null) OnFingerTap(0, position); }
    public static void Clear() { OnFingerTap = null; }
}

public static class CFX_SpawnSystem
{
    // The pool is not kept: each call makes a new clone of the template.
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        GameObject o = (GameObject)Object.Instantiate(sourceObj);
        o.SetActive(activateObject);
        return o;
    }
}
