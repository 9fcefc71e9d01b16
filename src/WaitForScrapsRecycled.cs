/*
 * Subscribes on the first physics step, so that StepOutVerified is sent whenever the recycler
 * reports ammo reloaded.
 */
using UnityEngine;

public class WaitForScrapsRecycled : MonoBehaviour
{
    private bool _subscribed;

    void FixedUpdate()
    {
        if (_subscribed) return;
        _subscribed = true;
        Recycler.Instance.OnAmmoReloaded += () => SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
    }
}
