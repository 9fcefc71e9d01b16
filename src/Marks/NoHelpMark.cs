/*
 * Earned when at least one generated truck was not collected, measured as generated minus
 * collected.
 */
using Init.Story;

namespace Marks
{
    public class NoHelpMark : Mark
    {
        public override bool Obtained()
        {
            int trucksGenerated = Stats.Instance.GetTrucksGeneratedCount(true);
            int trucksCollected = Stats.Instance.GetTrucksCollectedCount(true);
            return trucksGenerated - trucksCollected >= 1;
        }
    }
}
