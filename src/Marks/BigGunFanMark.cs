/*
 * Earned when the ship's current big gun exists, has a positive maximum and has zero rounds left.
 */
using Player;

namespace Marks
{
    public class BigGunFanMark : Mark
    {
        public override bool Obtained()
        {
            if (SpaceShip.Instance.CurrentBigGun == null) return false;
            return SpaceShip.Instance.CurrentBigGun.Rounds == 0 && SpaceShip.Instance.CurrentBigGun.MaxRounds > 0;
        }
    }
}
