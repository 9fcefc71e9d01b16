/*
 * Mark earned with three or more EXTERMINATION in-game bonuses.
 */
using UnityEngine;

public class ExterminatorMark : Mark 
{
	public override bool Obtained ()
	{
		int nb = Stats.Instance.GetInGameBonusCount("EXTERMINATION", true);
		return nb >= 3;
	}
}
