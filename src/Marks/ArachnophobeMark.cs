/*
 * Earned when more than three SpiderMama encounters were counted and at least half of them were
 * perfect.
 */
using Init.Story;
using Enemies;

namespace Marks
{
    public class ArachnophobeMark : Mark
    {
        public override bool Obtained()
        {
            int totalSpiderMamaEncounters = Stats.Instance.GetKillCount(Enemy.EnemiesTypes.SpiderMama, true);
            int perfectSpiderMamaEncounters = Stats.Instance.GetSpiderMamaPerfectCount(true);
            // With 4 encounters, 2 perfect gives 4 >= 4 and passes, while 3 encounters never pass.
            return totalSpiderMamaEncounters > 3 && 2 * perfectSpiderMamaEncounters >= totalSpiderMamaEncounters;
        }
    }
}
