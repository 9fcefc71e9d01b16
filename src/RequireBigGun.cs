/*
 * Step condition that holds only while the ship has a current big gun.
 */
using UnityEngine;

public class RequireBigGun : SineQuaNon
{
    public override bool Query()
    {
        return SpaceShip.Instance.CurrentBigGun != null;
    }
}
