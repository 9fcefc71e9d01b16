/*
 * Earned when the base ended the game with health below 25.
 */
using Base;

namespace Marks
{
    public class JustInTimeMark : Mark
    {
        public override bool Obtained()
        {
            return MainBase.FinalBaseHealth < 25;
        }
    }
}
