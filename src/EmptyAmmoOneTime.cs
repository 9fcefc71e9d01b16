/*
 * After start, sends StepInVerified each time the recycler reports empty ammo while no garbage
 * remains.
 */
using UnityEngine;

public class EmptyAmmoOneTime : MonoBehaviour
{
    void Start()
    {
        Recycler.Instance.OnAmmoEmpty += () =>
        {
            if (AGarbage.AllGarbages.Count == 0)
            {
                SendMessage("StepInVerified");
            }
        };
    }
    
}
