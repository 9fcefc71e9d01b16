/*
 * Earned when collected ammo is at least NbAmmoNeeded and below NbAmmoForNextLevel, so only one
 * tier of this mark passes.
 */
using Init.Story;

namespace Marks
{
    public class GreedyMark : Mark
    {
        public int NbAmmoNeeded;
        public int NbAmmoForNextLevel;

        public override bool Obtained()
        {
            return Stats.Instance.GetAmmoCollected(true) >= NbAmmoNeeded && Stats.Instance.GetAmmoCollected(true) < NbAmmoForNextLevel;
        }
    }
}
