/*
 * Earned when the in-game bonus keyed "EXTERMINATION" was counted at least twice.
 */
using Init.Story;

namespace Marks
{
    public class ExterminatorMark : Mark
    {
        public override bool Obtained()
        {
            int exterminationCount = Stats.Instance.GetInGameBonusCount("EXTERMINATION", true);
            return exterminationCount >= 2;
        }
    }
}
