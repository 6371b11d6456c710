using UnityEngine;
using System.Collections;

[System.Serializable]
public class coin : MonoBehaviour
{
    // A collected coin is gone, so it counts once.
    public virtual void CollectCoin()
    {
        this.collider.enabled = false;
        this.gameObject.SetActiveRecursively(false);
    }
}
