/*
 * Sends StepInVerified whenever the recycler's ammo type changes; the type and colour arguments
 * are ignored.
 */
using UnityEngine;
using Player.Recycler;
using Player;

namespace UI.Tutorial.game_specifics.Wait {
    public class WaitForTruckCatch : MonoBehaviour {
        void Start() {
            Recycler.Instance.OnAmmoTypeChanged += (type, color) => SendMessage("StepInVerified");
        }
    }
}
