/*
 * Enemy that stops and raises a shield after a number of hits. Once enough hits are counted it
 * fires the Shield animation and halts. The public ShieldAnimationCompleted callback shows the
 * Shield object and schedules DoUnshield after WaitBeforeUnshield seconds, which restores the
 * saved speed. A Jammer event turns shielding off for the rest of its life.
 */
using UnityEngine;

namespace Enemies.Buzzkill {
    public class Buzzkill : ExplodingPiecesEnemy {
        private float _hitsToShield;
        private int _hitsSinceLastShield;
        public float ShieldEveryPctLost;
        public float WaitBeforeUnshield;
        public GameObject Shield;
        private Animator _animator;
        private float _originalScreenTravelFactor;
        private bool _shieldActive;
        private bool _canShield;

        protected override void Awake() {
            base.Awake();

            _canShield = true;
            _shieldActive = false;
            _originalScreenTravelFactor = ScreenTravelTimeFactor;
            _animator = GetComponent<Animator>();
            // The product is truncated to whole hits, e.g. ShieldEveryPctLost 0.2 ×
            // HitPointsFactor 10 gives a shield every 2 counted hits.
            _hitsToShield = (int) (ShieldEveryPctLost * HitPointsFactor);
            if (Shield != null) {
                Shield.SetActive(false);
            }

            // This is a static event, so OnDestroy must unsubscribe or the event keeps a reference
            // to the destroyed enemy.
            Player.SpecialAbilities.Jammer.Jammer.OnJammed += Jammed;
        }

        private void OnDestroy() {
            Player.SpecialAbilities.Jammer.Jammer.OnJammed -= Jammed;
        }

        protected override void _doTouched() {
            // While shielded the hit returns before base._doTouched, so the hit sound is skipped
            // and the hit does not count toward the next shield.
            if (_shieldActive) {
                return;
            }
            base._doTouched();

            if(!_canShield){
                return;
            }

            _hitsSinceLastShield++;
            if (_hitsSinceLastShield < _hitsToShield) {
                return;
            }

            _hitsSinceLastShield = 0;
            _animator.SetTrigger("Shield");
            // A zero factor makes RecomputeSpeed set zero velocity, so the enemy stands still
            // until DoUnshield restores _originalScreenTravelFactor.
            ScreenTravelTimeFactor = 0; // STOP !
            RecomputeSpeed();

            _shieldActive = true;
        }

        public void ShieldAnimationCompleted() {
            if (Shield != null) {
                Shield.SetActive(true);
            }
            Invoke("DoUnshield", WaitBeforeUnshield);
        }

        private void DoUnshield() {
            ScreenTravelTimeFactor = _originalScreenTravelFactor;
            RecomputeSpeed();
            if (Shield != null) {
                Shield.SetActive(false);
            }
            _animator.SetTrigger("Unshield");
            _shieldActive = false;
        }

        private void Jammed() {
            _canShield = false;
        }
    }
}
