/*
 * Mark earned when every kill counted was a Moskito or Moskitor, with at least one such kill.
 */
using UnityEngine;

public class FlySwatterMark : Mark 
{
	public override bool Obtained ()
	{
		int mosquitoKilled 	= Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Moskito, true);
		mosquitoKilled 		+= Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Moskitor, true);

		int enemiesKilled 	= Stats.Instance.GetKillCount(true);
		
		return mosquitoKilled == enemiesKilled && mosquitoKilled > 0;
	}
}
