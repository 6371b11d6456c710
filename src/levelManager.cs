using UnityEngine;
using System.Collections;

[System.Serializable]
public class levelManager : MonoBehaviour
{
    public virtual IEnumerator BuildLevel()
    {
        yield return null;
    }

    public virtual void ActivatePlayer()
    {
    }
}
