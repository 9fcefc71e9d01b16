/*
 * Earned when the in-game bonus keyed "MASSACRE" was counted at least twice.
 */
using Init.Story;

namespace Marks
{
    public class SerialKillerMark : Mark
    {
        public override bool Obtained()
        {
            int massacreCount = Stats.Instance.GetInGameBonusCount("MASSACRE", true);
            return massacreCount >= 2;
        }
    }
}
