/*
 * Sends StepOutVerified every frame while the ship is connected.
 */
using UnityEngine;

public class WaitForConnectToBase : MonoBehaviour
{
    void Update()
    {
        if (SpaceShip.Instance.IsConnected)
        {
            SendMessage("StepOutVerified");
        }
    }
}
