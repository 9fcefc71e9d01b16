/*
 * Mark earned when the current special ability, if any and with nonzero capacity, is empty.
 */
using UnityEngine;

public class SAFanMark : Mark 
{
	public override bool Obtained ()
	{
		if(SpaceShip.Instance.CurrentSpecialAbility == null)
		{
			return false;
		}
		
		return SpaceShip.Instance.CurrentSpecialAbility.Rounds == 0 && SpaceShip.Instance.CurrentSpecialAbility.MaxRounds > 0;
	}
}
