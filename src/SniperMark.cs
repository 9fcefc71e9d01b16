/*
 * Mark earned when the best streak is at least ShotsNeeded and below ShotsForNextLevel.
 */
using UnityEngine;

public class SniperMark : Mark 
{
	public int ShotsNeeded;
	public int ShotsForNextLevel;

	public override bool Obtained()
	{
		int shots = Stats.Instance.GetMaxStreak(true);
		return shots >= ShotsNeeded && shots < ShotsForNextLevel;
	}
}
