/*
 * While the ship is disconnected, sends StepInVerified, StepOutVerified or both each frame, as its
 * flags choose.
 */
using UnityEngine;

public class WaitForDisconnected : MonoBehaviour
{
    public bool SendStepIn;
    public bool SendStepOut;

    void Update()
    {
        if (SpaceShip.Instance.IsConnected) return;

        if (SendStepIn)
            SendMessage("StepInVerified");

        if (SendStepOut)
            SendMessage("StepOutVerified");
    }
}
