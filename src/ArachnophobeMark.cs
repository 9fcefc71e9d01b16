/*
 * Mark earned when every SpiderMama killed was a perfect kill, with at least one killed.
 */
using UnityEngine;

public class ArachnophobeMark : Mark
{
	public override bool Obtained ()
	{
		int spiderMamaKilled = Stats.Instance.GetKillCount(Enemy.EnemiesTypes.SpiderMama, true);
		int spiderMamaPerfect = Stats.Instance.GetSpiderMamaPerfectCount(true);

		return spiderMamaPerfect == spiderMamaKilled && spiderMamaKilled > 0;
	}
}
