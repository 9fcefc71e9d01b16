/*
 * Earned when the ship's current special ability exists, has a positive maximum and has zero
 * rounds left.
 */
using Player;

namespace Marks
{
    public class SAFanMark : Mark
    {
        public override bool Obtained()
        {
            if (SpaceShip.Instance.CurrentSpecialAbility == null) return false;
            return SpaceShip.Instance.CurrentSpecialAbility.Rounds == 0 && SpaceShip.Instance.CurrentSpecialAbility.MaxRounds > 0;
        }
    }
}
