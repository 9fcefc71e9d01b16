/*
 * Step condition that holds only while the ship has a current special ability.
 */
using UnityEngine;

public class RequireSpecialAbility : SineQuaNon
{
    public override bool Query()
    {
        return SpaceShip.Instance.CurrentSpecialAbility != null;
    }
}
