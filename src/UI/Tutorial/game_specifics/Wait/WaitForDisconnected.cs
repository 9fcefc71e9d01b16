/*
 * Every frame while the ship is disconnected, sends StepInVerified, StepOutVerified or both, as
 * the two flags select.
 */
using UnityEngine;

namespace UI.Tutorial.game_specifics.Wait {
    public class WaitForDisconnected : MonoBehaviour {
        public bool SendStepIn, SendStepOut;

        void Update() {
            if (!Player.SpaceShip.Instance.IsConnected) {
                if (SendStepIn)
                    SendMessage("StepInVerified");

                if (SendStepOut)
                    SendMessage("StepOutVerified");
            }
        }
    }
}
