/*
 * Gives the bonus when the bullet on the same object has bounced at least once and then leaves a
 * target at zero or fewer hit points.
 */
using Enemies;
using Player.Cannon.Bullets;
using UnityEngine;

namespace ActionBonuses.Bonuses.OnProjectiles
{
    public class BounceKill : Bonus
    {
        public const string StatKey = "BOUNCEKILL";

        private bool _hasBouncedYet;
        private Bullet _bullet;

        public override string OnBonusText { get { return StatKey; } }

        protected override void Initialize()
        {
            _bullet = GetComponent<Bullet>();
            // Without a Bullet no handler is attached, so this bonus can never fire.
            if (!_bullet) return;

            _bullet.OnBounce += Bounced;
            _bullet.OnDamageDealt += DamageDealt;
        }

        private void Bounced()
        {
            _hasBouncedYet = true;
        }
        private void DamageDealt(TakeHits thing, float dmg)
        {
            if (!_hasBouncedYet) return;

            if (thing.HitPoints <= 0f)
            {
                GiveBonus();
            }
        }

        /// <summary>
        /// Clears the bounce flag, so a later kill needs a fresh bounce.
        /// </summary>
        protected override void Reset()
        {
            _hasBouncedYet = false;
        }
    }
}
