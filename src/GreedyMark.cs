/*
 * Mark earned when collected ammo is at least NbAmmoNeeded and below NbAmmoForNextLevel.
 */
using UnityEngine;

public class GreedyMark : Mark 
{
	public int NbAmmoNeeded;
	public int NbAmmoForNextLevel;

	public override bool Obtained()
	{
		return Stats.Instance.GetAmmoCollected(true) >= NbAmmoNeeded && Stats.Instance.GetAmmoCollected(true) < NbAmmoForNextLevel;
	}
}
