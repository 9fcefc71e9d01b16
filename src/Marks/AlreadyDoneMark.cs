/*
 * Earned when the recycler's ammo exactly equals the ship's maximum ammo when checked.
 */
using Player.Recycler;
using Player;

namespace Marks
{
    public class AlreadyDoneMark : Mark
    {
        public override bool Obtained()
        {
            return Recycler.Instance.Ammo == SpaceShip.Instance.MaxAmmo;
        }
    }
}
