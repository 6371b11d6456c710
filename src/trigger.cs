using UnityEngine;
using System.Collections;

[System.Serializable]
public class trigger : MonoBehaviour
{
    public GameObject flicker;
    // The player or a meteor has set the trigger off (the caller switches its group).
    public virtual void ActivateTrigger()
    {
        this.animation.Play();
        this.audio.Play();
    }
    public virtual void TurnOnFlicker()
    {
        this.flicker.active = true;
    }
    public virtual void TurnOffFlicker()
    {
        this.flicker.active = false;
    }
}
