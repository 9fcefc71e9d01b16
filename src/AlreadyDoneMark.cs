/*
 * Mark earned when the recycler's ammo equals the ship's maximum ammo.
 */
using UnityEngine;

public class AlreadyDoneMark : Mark 
{
	public override bool Obtained ()
	{
		return Recycler.Instance.Ammo == SpaceShip.Instance.MaxAmmo;
	}
}
