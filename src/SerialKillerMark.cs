/*
 * Mark earned with three or more MASSACRE in-game bonuses.
 */
using UnityEngine;

public class SerialKillerMark : Mark 
{
	public override bool Obtained ()
	{
		int nb = Stats.Instance.GetInGameBonusCount("MASSACRE", true);
		return nb >= 3;
	}
}
