/*
 * Exploding enemy whose animator moves to Stage1 and then Stage2 as its hit-point ratio drops
 * below about two thirds and one third. On death it also fires its TriggerExplosion.
 */
using UnityEngine;

namespace Enemies.LittleGirl {
    public class LittleGirl : ExplodingPiecesEnemy {
        private Animator _animator;
        private TriggerExplosion _explosion;

        protected override void Awake() {
            base.Awake();
            _animator = GetComponent<Animator>();
            _explosion = GetComponent<TriggerExplosion>();
        }

        protected override void _doDie() {
            base._doDie();
            if (_explosion) _explosion.Boom();
        }

        protected override void _doTouched() {
            base._doTouched();
            int maxHP = (int)(HitPointsFactor * TakeHits.MoskitoHitPoints);
            float hp = HitPoints / maxHP;

            if(_animator == null) {
                return;
            }

            // The lowest threshold is tested first, so below a third only Stage2 is triggered.
            if (hp < 0.333f) {
                _animator.SetTrigger("Stage2");
            }else if (hp < 0.666f) {
                _animator.SetTrigger("Stage1");
            }
        }
    }
}
