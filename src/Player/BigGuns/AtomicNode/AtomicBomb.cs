/*
 * A bomb projectile that travels until it reaches the horizontal middle of the screen, then stops
 * and explodes there once. After it triggers, it adds screen shake, plays the Explode animation,
 * runs the TriggerExplosion after 0.3 seconds and destroys itself after 2 seconds.
 */
using System.Collections;
using Common;
using UnityEngine;

namespace Player.BigGuns.AtomicNode
{
    public class AtomicBomb : Cannon.Bullets.Bullet
    {
        private float _midScreenX;
        private Animator _animator;
        private bool _triggered;

        private void Start()
        {
            // The world x of the viewport centre, which is the point where the bomb detonates.
            _midScreenX = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f)).x;
            _animator = GetComponent<Animator>();
        }

        void Update()
        {
            // The _triggered flag makes the detonation happen only once, even though Update keeps
            // running.
            if (_triggered) return;
            Debug.Log(GetComponent<Rigidbody2D>().velocity);
            if (transform.position.x < _midScreenX) return;

            _triggered = true;
            StopBullet();
            ScreenShake.Instance.AddStress(1);
            _animator.SetTrigger("Explode");
            StartCoroutine(HitEnemiesAfter(0.3f));
            Destroy(gameObject, 2);
        }

        public void StopBullet()
        {
            // Setting the horizontal travel time to zero before recomputing the velocity stops the
            // bomb where it is.
            ScreenTravelTime.x = 0;
            RecomputeVelocity();
        }

        private IEnumerator HitEnemiesAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            GetComponent<TriggerExplosion>().Boom();
        }

        /// <summary>
        /// Every direct hit returns 0.
        /// </summary>
        protected override float HitSomething(Enemies.TakeHits something)
        {
            return 0;
        }
    }
}
