/*
 * Earned when the wall took no damage and the damage count is at least MinDamageAmount but below
 * MinDamageAmountNextLevel.
 */
using Init.Story;

namespace Marks
{
    public class ProtectorMark : Mark
    {
        public int MinDamageAmount;
        public int MinDamageAmountNextLevel;

        public override bool Obtained()
        {
            int totalShieldDamage = Stats.Instance.GetDamageCount(true);
            return Stats.Instance.GetWallDamage(true) == 0
                && totalShieldDamage >= MinDamageAmount
                && totalShieldDamage < MinDamageAmountNextLevel;
        }
    }
}
