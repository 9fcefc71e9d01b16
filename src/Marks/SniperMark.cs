/*
 * Earned when the longest streak from Stats is at least ShotsNeeded and below ShotsForNextLevel.
 */
using Init.Story;

namespace Marks
{
    public class SniperMark : Mark
    {
        public int ShotsNeeded;
        public int ShotsForNextLevel;

        public override bool Obtained()
        {
            int streak = Stats.Instance.GetMaxStreak(true);
            return streak >= ShotsNeeded && streak < ShotsForNextLevel;
        }
    }
}
