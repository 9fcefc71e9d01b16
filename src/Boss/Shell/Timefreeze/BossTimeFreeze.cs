/*
 * Fires a series of ice bullets. A bullet that reaches the base freezes the player for Duration,
 * and a bullet that gets shot ends the attack. Use wraps the caller's callback in a finishing
 * action. That action stops the shooting coroutine, destroys the bullets still alive, and calls
 * the callback at most once. Each bullet's OnBaseHit runs the freeze and then the finishing
 * action, while OnHitByBullet runs the finishing action directly. Freezing locks the ship,
 * multiplies its cannon cooldown by SlowDown and switches it to ice bullets. StopFreeze undoes all
 * of that and also runs on Interrupt and on destruction.
 */
namespace Boss.Shell.Timefreeze
{
    using UnityEngine;
    using System;
    using Player;
    using Common;
    using System.Collections;

    public class BossTimeFreeze : ABossWeapon
    {
        public int NumberOfShots;
        public float SlowDown;
        public float Duration;
        public CanHitBase IceBulletPrefab;
        public Transform Muzzle;
        public GameObject FreezePlayerSpritePrefab;
        private Animator _freezePlayerSpriteAnimator;
        /// <summary>
        /// Bullets are stored by shot index as they spawn. Destroyed bullets compare equal to null,
        /// so the cleanup loops skip them.
        /// </summary>
        private CanHitBase[] _bullets;

        void Start()
        {
            base.Start();
            _freezePlayerSpriteAnimator = Instantiate(FreezePlayerSpritePrefab).GetComponent<Animator>();
            _bullets = new CanHitBase[NumberOfShots];
        }

        override public void Use(Action after)
        {
            // The finishing action can run more than once, for example when one bullet hits the
            // base and another is shot down. This flag keeps the caller's callback to a single
            // call.
            bool afterCalled = false;
            // shooting is captured by the lambda. The lambda can only run after the coroutine's
            // first one-second wait, so by then StartCoroutine has returned and assigned this
            // variable.
            Coroutine shooting = null;
            shooting = StartCoroutine(ShootBullet(() =>
            {
                // Stopping the shooting coroutine prevents further bullets. It does not stop a
                // DoTimeFreeze that is already running.
                StopCoroutine(shooting);
                for (var i=0; i < NumberOfShots; ++i)
                {
                    if (_bullets[i] != null)
                    {
                        Destroy(_bullets[i].gameObject);
                    }
                }
                // Bullet cleanup still happens on repeated calls; only the caller's callback is
                // guarded.
                if (afterCalled)
                {
                    return;
                }
                after();
                afterCalled = true;
            })); 
        }

        public override void Interrupt()
        {
            StopAllCoroutines();
            for (var i = 0; i < NumberOfShots; ++i)
            {
                if (_bullets[i] != null)
                {
                    Destroy(_bullets[i].gameObject);
                }
            }
            StopFreeze();
        }

        private IEnumerator ShootBullet(Action after)
        {
            Animator.SetBool("Open", true);
            yield return new WaitForSeconds(1);
            for (int i = 0; i < NumberOfShots; ++i)
            {
                CanHitBase bullet = Instantiate(IceBulletPrefab);
                bullet.transform.position = Muzzle.position;
                bullet.OnBaseHit += () => 
                {
                    // The freeze runs as its own coroutine and calls the finishing action only
                    // after Duration has passed.
                    StartCoroutine(DoTimeFreeze(after));
                    if (bullet != null)
                    {
                        Destroy(bullet.gameObject);
                    }
                };
                bullet.OnHitByBullet += () =>
                {
                    after();
                };
                _bullets[i] = bullet;
                // For example, NumberOfShots 3 fires at 1.0, 1.75 and 2.5 s after Use.
                yield return new WaitForSeconds(0.75f);
            }
        }

        private IEnumerator DoTimeFreeze(Action after)
        {
            StartFreeze();
            yield return new WaitForSeconds(Duration);
            StopFreeze();
            after();
        }

        private void StartFreeze()
        {
            // Without this check, a second bullet reaching the base would multiply CannonCooldown
            // by SlowDown again.
            if (SpaceShip.Instance.CurrentBulletType == BulletPool.BulletType.Ice)            
            {
                return; //An other script of the same type already happened
            }
            _freezePlayerSpriteAnimator.SetBool("Freeze", true);
            SpaceShip.Instance.Lock(true);
            // For example, SlowDown 2 doubles the time between the player's shots.
            SpaceShip.Instance.CannonCooldown *= SlowDown;
            SpaceShip.Instance.CurrentBulletType = BulletPool.BulletType.Ice;
        }

        private void StopFreeze()
        {
            if (Animator != null)
            {
                Animator.SetBool("Open", false);
            }
            if (_freezePlayerSpriteAnimator != null)
            {
                _freezePlayerSpriteAnimator.SetBool("Freeze", false);
            }
            SpaceShip.Instance.Lock(false);
            // The cooldown is restored from the static initial value rather than divided by
            // SlowDown, so it comes out the same even if StopFreeze runs without a freeze, as it
            // can on Interrupt or destroy.
            SpaceShip.Instance.CannonCooldown = SpaceShip.InitialCannonCooldown;
            SpaceShip.Instance.CurrentBulletType = BulletPool.BulletType.Regular;
        }


        private void OnDestroy()
        {
            StopFreeze();
        }

    }
}
