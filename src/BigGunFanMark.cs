/*
 * Mark earned when the current big gun, if any and with nonzero capacity, is empty.
 */
using UnityEngine;

public class BigGunFanMark : Mark 
{
	public override bool Obtained ()
	{
		if(SpaceShip.Instance.CurrentBigGun == null)
		{
			return false;
		}

		return SpaceShip.Instance.CurrentBigGun.Rounds == 0 && SpaceShip.Instance.CurrentBigGun.MaxRounds > 0;
	}
}
