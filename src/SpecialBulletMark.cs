/*
 * Mark earned by collecting at least one truck of the chosen BulletType.
 */
using UnityEngine;

public class SpecialBulletMark : Mark 
{
	public BulletPool.BulletType BulletType;

	public override bool Obtained ()
	{
		int collectedCount = Stats.Instance.GetTrucksCollectedCount(BulletType, true);

		return collectedCount  > 0;
	}
}
