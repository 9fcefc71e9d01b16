/*
 * Mark earned by collecting at least two big-gun crates.
 */
using UnityEngine;

public class BigGunProMark : Mark 
{
	public override bool Obtained ()
	{
		return Stats.Instance.GetBigGunCratesCollected(true) >= 2;
	}
}
