/*
 * Sends StepOutVerified every frame for as long as the ship stays connected to the base.
 */
using UnityEngine;
using Player;

namespace UI.Tutorial.game_specifics.Wait {
    public class WaitForConnectToBase : MonoBehaviour {
        void Update() {
            if (SpaceShip.Instance.IsConnected) {
                SendMessage("StepOutVerified");
            }
        }
    }
}
