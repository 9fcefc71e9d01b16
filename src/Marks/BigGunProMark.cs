/*
 * Earned once Stats reports at least one big gun crate collected.
 */
using Init.Story;

namespace Marks
{
    public class BigGunProMark : Mark
    {
        public override bool Obtained()
        {
            return Stats.Instance.GetBigGunCratesCollected(true) >= 1;
        }
    }
}
