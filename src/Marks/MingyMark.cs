/*
 * Earned once Stats reports a tilt count of at least ten.
 */
using Init.Story;

namespace Marks
{
    public class MingyMark : Mark
    {
        public override bool Obtained()
        {
            return Stats.Instance.GetTiltsCount(true) >= 10;
        }
    }
}
