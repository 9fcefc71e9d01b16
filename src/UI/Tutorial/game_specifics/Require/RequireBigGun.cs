/*
 * Condition that holds while the ship has a big gun equipped.
 */
using Player;

namespace UI.Tutorial.game_specifics.Require {
    public class RequireBigGun : SineQuaNon {
        public override bool Query() {
            return SpaceShip.Instance.CurrentBigGun != null;
        }
    }
}
