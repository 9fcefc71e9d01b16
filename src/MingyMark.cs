/*
 * Mark earned with ten or more tilts recorded.
 */
using UnityEngine;

public class MingyMark : Mark
{
	public override bool Obtained ()
	{
		return Stats.Instance.GetTiltsCount(true) >= 10;
	}
}
