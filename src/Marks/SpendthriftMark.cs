/*
 * Earned when Stats reports a zero-ammo count above zero.
 */
using Init.Story;

namespace Marks
{
    public class SpendthriftMark : Mark
    {
        public override bool Obtained()
        {
            return Stats.Instance.GetZeroAmmo(true) > 0;
        }
    }
}
