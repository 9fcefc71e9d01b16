/*
 * Lets a bonus react to damage from whichever weapon component shares its GameObject: a bullet, a
 * trigger explosion, a laser or a tesla gun. Initialize, the base class hook, subscribes the
 * abstract DamageDealt to each weapon component it finds, so subclasses only decide what a hit
 * means. The laser also calls Reset when each damage frame ends, so per-hit tallies in subclasses
 * span one laser frame. OnDestroy removes the same handlers again.
 */
using Enemies;
using UnityEngine;

namespace ActionBonuses.Bonuses.OnProjectiles
{
    public abstract class ADamageBasedBonus : Bonus
    {
        protected new void Start()
        {
            base.Start();
        }

        /// <summary>
        /// All four probes run, so an object carrying several of these weapon components is
        /// subscribed to each of them.
        /// </summary>
        protected override void Initialize()
        {
            TryUsingABullet();
            TryUsingAnExplosion();
            TryUsingALaser();
            TryUsingATeslaGun();
        }

        private void TryUsingABullet()
        {
            var bullet = GetComponent<Player.Cannon.Bullets.Bullet>();
            // A missing component makes GetComponent yield nothing, so this weapon type is just
            // skipped.
            if (!bullet) return;
            bullet.OnDamageDealt += DamageDealt;
        }

        private void TryUsingAnExplosion()
        {
            var explosion = GetComponent<TriggerExplosion>();
            if (!explosion) return;
            explosion.OnDamageDealt += DamageDealt;
        }

        private void TryUsingALaser()
        {
            var laser = GetComponent<Player.BigGuns.Laser.Laser>();
            if (!laser) return;
            laser.OnDamageDealt += DamageDealt;
            // Ending a damage frame calls the subclass Reset, clearing whatever it has counted
            // during that frame.
            laser.OnDamageFrameEnded += Reset;
        }

        private void TryUsingATeslaGun()
        {
            var teslaGun = GetComponent<Player.BigGuns.TeslaGun.TeslaGun>();
            if (!teslaGun) return;
            teslaGun.OnDamageDealt += DamageDealt;
        }

        protected abstract void DamageDealt(TakeHits thing, float dmg);

        /// <summary>
        /// Undoes Initialize so the weapon events no longer hold delegates to this destroyed
        /// component.
        /// </summary>
        protected void OnDestroy()
        {
            var bullet = GetComponent<Player.Cannon.Bullets.Bullet>();
            if (bullet != null)
            {
                bullet.OnDamageDealt -= DamageDealt;
            }

            var explosion = GetComponent<TriggerExplosion>();
            if (explosion != null)
            {
                explosion.OnDamageDealt -= DamageDealt;
            }

            var laser = GetComponent<Player.BigGuns.Laser.Laser>();
            if (laser != null)
            {
                laser.OnDamageDealt -= DamageDealt;
                laser.OnDamageFrameEnded -= Reset;
            }

            var teslaGun = GetComponent<Player.BigGuns.TeslaGun.TeslaGun>();
            if (teslaGun != null)
            {
                teslaGun.OnDamageDealt -= DamageDealt;
            }
        }
    }
}
