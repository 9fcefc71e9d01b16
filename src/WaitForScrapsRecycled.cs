using UnityEngine;

/// <summary>
/// Sends StepOutVerified whenever ammo is reloaded.
/// </summary>
public class WaitForScrapsRecycled : MonoBehaviour
{
    void FixedUpdate()
    {
        Recycler.Instance.OnAmmoReloaded += () => SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
    }
}
