/*
 * On start, shows the base, resets the ship's reload zone, and adds an Animator to the base driven
 * by the BaseAnimator controller.
 */
using UnityEngine;
using Player;

namespace UI.Tutorial.game_specifics {
    public class AnimateBase : MonoBehaviour {
        public RuntimeAnimatorController BaseAnimator;
        public GameObject Base;

        void Start() {
            Base.SetActive(true);
            SpaceShip.Instance.ResetReloadZone();
            var animator = Base.AddComponent<Animator>();
            animator.runtimeAnimatorController = BaseAnimator;
        }
    }
}
