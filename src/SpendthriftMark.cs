/*
 * Mark earned when GetZeroAmmo reports a count above zero.
 */
using UnityEngine;

public class SpendthriftMark : Mark 
{
	public override bool Obtained()
	{
		return Stats.Instance.GetZeroAmmo(true) > 0;
	}
}
