/*
 * Mark earned when at least three generated trucks went uncollected.
 */
using UnityEngine;

public class NoHelpMark : Mark
{
	public override bool Obtained ()
	{
		int generated = Stats.Instance.GetTrucksGeneratedCount(true);
		int collected = Stats.Instance.GetTrucksCollectedCount(true);
		
		return (generated - collected) >= 3;
	}
}
