using UnityEngine;
using System.Collections;

/// <summary>
/// A power pod ("crateGroup", "crateArmed" once armed, "crateLocked" once in a holder). It answers
/// the player: it is handed over when asked for, carried, dropped, and locks when dropped at a
/// holder, which counts towards the win.
/// </summary>
[System.Serializable]
public class crate : MonoBehaviour
{
    public GameObject flare;
    public GameObject shadow;
    public GameObject crateGeo;
    public int color;
    public bool playerInRange;

    public virtual void Awake()
    {
        flare.active = false;
    }

    public virtual void UpdateColor(int newColor)
    {
        color = newColor;
        crateGeo.renderer.material.color = colorIndicator.groupColors[color];
    }

    public virtual void PlayerWantsToOwn()
    {
        if (name != "crateLocked")
        {
            gc.playerObject.SendMessage("PermissionToOwnCrate", gameObject);
        }
    }

    /// <summary>
    /// Dropped while the player stands at a holder, the pod goes into it and locks; else it rests
    /// on the floor of its cell.
    /// </summary>
    public virtual void PlayerDroppedCrate(GameObject thePlayer)
    {
        GameObject cage = playerController.crateCageObject;
        flare.active = false;
        if (cage)
        {
            transform.position = new Vector3(cage.transform.position.x, cage.transform.position.y, transform.position.z);
            name = "crateLocked";
            thePlayer.SendMessage("DropCrateInHolderAnim");
            thePlayer.SendMessage("RemoveCrateAvailable", gameObject);
            ((gc)GameObject.Find("gameController").GetComponent("gc")).LockCrate();
        }
        else
        {
            CrateFalling();
        }
    }

    public virtual void CrateFalling()
    {
        transform.position = new Vector3(transform.position.x, Mathf.Round(transform.position.y / 7) * 7, -3);
        shadow.active = true;
        animation.Play("idle");
    }

    public virtual void CrateCageFlareOn(GameObject cage)
    {
        cage.SendMessage("CrateCageFlareOn", gameObject);
    }

    public virtual void ArmCrate()
    {
        name = "crateArmed";
        animation.Play("armed");
    }

    /// <summary>An armed pod that meets a robot, a wall or a meteor goes off.</summary>
    public virtual void PlayerSetOffCrate()
    {
        Destroy(gameObject);
    }

    public virtual void TurnFlareOn() { flare.active = true; }
    public virtual void TurnFlareOff() { flare.active = false; }
    public virtual void PlayerInRangeTrue() { playerInRange = true; }
    public virtual void PlayerInRangeFalse() { playerInRange = false; }
    public virtual void DisableShadowNow() { shadow.active = false; }
    public virtual void PlayerPickedUpCrate() { shadow.active = false; animation.Play("pickedUp"); }
    public virtual void RunWithCrate() { animation.Play("running"); }
    public virtual void PlayerIdleAnim() { animation.Play("idle"); }
    public virtual void PlayerButtonPressAnim() { animation.Play("buttonPress"); }
    public virtual void PlayerUpTube() { animation.Play("upTube"); }
    public virtual void PlayerDownTube() { animation.Play("downTube"); }
    public virtual void RenderOff() { crateGeo.renderer.enabled = false; }
    public virtual void RenderOn() { crateGeo.renderer.enabled = true; }
}
