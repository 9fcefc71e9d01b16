/*
 * Mark earned when the base ends with under 10 health.
 */
using UnityEngine;

public class JustInTimeMark : Mark 
{
	public override bool Obtained ()
	{
		return MainBase.FinalBaseHealth < 10f;
	}
}
