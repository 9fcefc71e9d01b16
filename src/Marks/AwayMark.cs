/*
 * Earned only when Stats reports a bullet shot count of zero.
 */
using Init.Story;

namespace Marks
{
    public class AwayMark : Mark
    {
        public override bool Obtained()
        {
            int shotsFired = Stats.Instance.GetBulletShotCount(true);
            return shotsFired == 0;
        }
    }
}
