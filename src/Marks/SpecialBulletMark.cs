/*
 * Earned when Stats counts at least one collected truck of the configured BulletType.
 */
using Player;
using Init.Story;

namespace Marks
{
    public class SpecialBulletMark : Mark
    {
        public BulletPool.BulletType BulletType;

        public override bool Obtained()
        {
            int trucksCollected = Stats.Instance.GetTrucksCollectedCount(BulletType, true);
            return trucksCollected > 0;
        }
    }
}
