/*
 * Mark earned by collecting at least two special-ability crates.
 */
using UnityEngine;

public class SAProMark : Mark 
{
	public override bool Obtained ()
	{
		return Stats.Instance.GetSpecialAbilityCratesCollected(true) >= 2;
	}
}
