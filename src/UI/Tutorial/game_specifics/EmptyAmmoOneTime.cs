/*
 * Sends StepInVerified to this object each time the recycler runs out of ammo while no garbage
 * remains in play.
 */
using UnityEngine;
using Player.Recycler;
using Scraps;

namespace UI.Tutorial.game_specifics {
    public class EmptyAmmoOneTime : MonoBehaviour {
        void Start() {
            Recycler.Instance.OnAmmoEmpty += () => {
                if (AGarbage.AllGarbages.Count == 0)
                    SendMessage("StepInVerified");
            };
        }
    }
}
