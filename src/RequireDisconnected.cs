/*
 * Step condition that holds only while the ship is not connected.
 */
using UnityEngine;

public class RequireDisconnected : SineQuaNon
{
    public override bool Query()
    {
        return !SpaceShip.Instance.IsConnected;
    }
}
