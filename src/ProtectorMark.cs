/*
 * Mark earned with no wall damage and bullet hits from NbMinEnemies up to, but below,
 * NbMinForNextLevel.
 */
using UnityEngine;

public class ProtectorMark : Mark 
{
	public int NbMinEnemies;
	public int NbMinForNextLevel;

	public override bool Obtained()
	{
		int bulletHit = Stats.Instance.GetBulletHitCount(true);
		return Stats.Instance.GetWallDamage(true) == 0 && bulletHit >= NbMinEnemies && bulletHit < NbMinForNextLevel;
	}
}
