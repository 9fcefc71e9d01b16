/*
 * Earned once Stats reports at least one special ability crate collected.
 */
using Init.Story;

namespace Marks
{
    public class SAProMark : Mark
    {
        public override bool Obtained()
        {
            return Stats.Instance.GetSpecialAbilityCratesCollected(true) >= 1;
        }
    }
}
