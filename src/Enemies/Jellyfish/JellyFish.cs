/*
 * Enemy that alternates between visible and invisible. LifeLoop adds frame time each frame. After
 * VisibleDuration it hides the jellyfish: the collider is disabled, the animator's Invisible flag
 * is set and Lights is shown. After InvisibleDuration it reappears. A Jammer event forces it
 * visible and stops further hiding, after which it plays the Flap trigger once VisibleDuration has
 * passed. Its explosion is anchored at ExplosionPositionTransform.
 */
using System.Collections;
using Init.Story;
using Player.SpecialAbilities.Jammer;
using UnityEngine;

namespace Enemies.Jellyfish {
	[RequireComponent(typeof(BoxCollider2D))]
    [RequireComponent(typeof(Animator))]
	public class JellyFish : ExplodingPiecesEnemy {
		public float VisibleDuration;
		public float InvisibleDuration;
		public GameObject Lights;
        public Transform ExplosionPositionTransform;

		private bool _invisible;
		private Animator _animator;
		private BoxCollider2D _collider;

        private float _timeSinceLastSwitch;

        private bool _canHide = true;

        protected override void Awake() {
            base.Awake();
			_animator = GetComponent<Animator>();
			_collider = GetComponent<BoxCollider2D>();
			Jammer.OnJammed += Jammed;
			Lights.SetActive(false);
        }

		

        private void Start(){
            StartCoroutine(LifeLoop());
        }

        private void Jammed(){
            _canHide = false;
            SetInvisible(false);
        }

		public IEnumerator LifeLoop() {
			while(true){
                _timeSinceLastSwitch += Time.deltaTime;
                if(_canHide && !_invisible && _timeSinceLastSwitch > VisibleDuration){
                    SetInvisible(true);
                } else if(!_canHide && _timeSinceLastSwitch > VisibleDuration){
                    _animator.SetTrigger("Flap");
                } else if(_invisible && _timeSinceLastSwitch > InvisibleDuration){
                    SetInvisible(false);
                }
				yield return null;
			}
		}

		private void SetInvisible(bool invisible){
			_invisible = invisible;
			_timeSinceLastSwitch = 0;
			// Turning the collider off is what makes the hidden jellyfish impossible to hit.
			_collider.enabled = !invisible;
			_animator.SetBool("Invisible", invisible);
			Lights.SetActive(invisible);
        }

        protected override Vector3 ExplosionPosition() {
            return ExplosionPositionTransform.position;
        }

        private void OnDestroy() {
            // Records a hidden-jellyfish kill only when it died with hit points exhausted after a
            // jam had stopped its hiding.
            if(HitPoints <= 0 && !_canHide){
                Stats.Instance.AddHiddenJellyfishKill();
            }
			Jammer.OnJammed -= Jammed;
        }
	}
}
