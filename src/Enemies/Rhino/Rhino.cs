/*
 * Makes an enemy speed up once after a set number of touches, unless a jammer fired first. Touches
 * are counted only while acceleration is allowed. On the exact threshold the animator switches,
 * the travel time factor is scaled and the speed is recomputed.
 */
namespace Enemies.Rhino {
    using UnityEngine;
    using Player.SpecialAbilities.Jammer;

    public class Rhino : ExplodingPiecesEnemy
    {
        public int NbTouchedBeforHighSpeed;
        public float HighSpeedFactor;

        private Animator _rhinoAnimator;
        private int _nbTimesTouched;
        public SpriteRenderer HeadRenderer;
        private bool _canAccelerate;


        protected override void Awake() {
            _rhinoAnimator = GetComponent<Animator>();
            _canAccelerate = true;
            base.Awake();
            var bodyRenderer = GetComponent<SpriteRenderer>();
            var order = bodyRenderer.sortingOrder;
            // The head draws one sorting step above the body, so it stays on top.
            HeadRenderer.sortingOrder = order + 1;
            Player.SpecialAbilities.Jammer.Jammer.OnJammed += Jammed;
        }

        protected override void _doTouched() {
            base._doTouched();

            if (!_canAccelerate) {
                return;
            }

            _nbTimesTouched++;
            // With MoskitoHitPoints at 1 and NbTouchedBeforHighSpeed at 3, the third counted touch
            // matches; later touches go past it, so the switch happens only once.
            if (_nbTimesTouched != NbTouchedBeforHighSpeed * TakeHits.MoskitoHitPoints) {
                return;
            }

            _rhinoAnimator.SetTrigger("TransitionTrigger");
            ScreenTravelTimeFactor *= HighSpeedFactor;
            RecomputeSpeed();
        }

        private void OnDestroy() {
            Player.SpecialAbilities.Jammer.Jammer.OnJammed -= Jammed;
        }

        void Jammed() {
            _canAccelerate = false;
        }
    }
}
