using UnityEngine;

public class AwayMark : Mark 
{
	public override bool Obtained ()
	{
		// Bullets counted in stats
		int bulletsShot = Stats.Instance.GetBulletShotCount(true);

		// Granted only when no bullet was fired this level.
		return bulletsShot == 0;
	}
}
