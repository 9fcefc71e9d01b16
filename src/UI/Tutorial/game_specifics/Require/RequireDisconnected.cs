/*
 * Condition that holds while the ship is not connected to the base.
 */
using Player;
using UnityEngine;

namespace UI.Tutorial.game_specifics.Require {
    public class RequireDisconnected : SineQuaNon {
        public override bool Query() {
            return !SpaceShip.Instance.IsConnected;
        }
    }
}
