/*
 * Earned when every counted kill was a Moskito or a Moskitor and there was at least one such kill.
 */
using Init.Story;
using Enemies;

namespace Marks
{
    public class FlySwatterMark : Mark
    {
        public override bool Obtained()
        {
            int totalDragonflies = Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Moskito, true);
            totalDragonflies += Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Moskitor, true);
            int totalEnemies = Stats.Instance.GetKillCount(true);
            // The positive check stops a run with no kills, where both totals are 0, from passing.
            return totalDragonflies == totalEnemies && totalDragonflies > 0;
        }
    }
}
