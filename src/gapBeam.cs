using UnityEngine;
using System.Collections;

[System.Serializable]
public class gapBeam : MonoBehaviour
{
    public GameObject beam;
    public int contacts;
    // The beam across the gap shows while someone is on it.
    public virtual void AddContact()
    {
        this.contacts++;
        this.beam.active = true;
    }
    public virtual void RemoveContact()
    {
        this.contacts = this.contacts - 1;
        this.beam.active = this.contacts > 0;
    }
}
