/*
 * Gives the recycler infinite ammo when this component starts.
 */
using UnityEngine;
using Player.Recycler;

namespace UI.Tutorial.game_specifics.Work {
    public class SetInfiniteAmmo : MonoBehaviour {
        void Start() {
            Recycler.Instance.SetInfiniteAmmo();
        }
    }
}
