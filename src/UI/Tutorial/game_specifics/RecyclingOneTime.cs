/*
 * On start, hides the base and turns off the ship's reload zone.
 */
using UnityEngine;
using Player;

namespace UI.Tutorial.game_specifics {
    public class RecyclingOneTime : MonoBehaviour {
        public GameObject Base;

        void Start() {
            Base.SetActive(false);
            SpaceShip.Instance.NoReloadZone();
        }
    }
}
