/*
 * Switches the recycler to infinite ammo when this component starts.
 */
using UnityEngine;

public class SetInfiniteAmmo : MonoBehaviour
{
    void Start()
    {
        Recycler.Instance.SetInfiniteAmmo();
    }
}
