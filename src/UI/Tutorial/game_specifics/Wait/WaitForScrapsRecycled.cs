/*
 * At the first physics step, adds a handler that sends StepOutVerified whenever the recycler
 * reloads ammo.
 */
using UnityEngine;
using Player.Recycler;

namespace UI.Tutorial.game_specifics.Wait {
    public class WaitForScrapsRecycled : MonoBehaviour {
        private bool _subscribed;

        void FixedUpdate() {
            // The flag ensures the handler is added only once.
            if (_subscribed) return;
            _subscribed = true;
            Recycler.Instance.OnAmmoReloaded += () => SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
        }
    }
}
