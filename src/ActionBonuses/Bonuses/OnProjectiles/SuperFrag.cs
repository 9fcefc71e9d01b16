/*
 * Adds up the damage of every hit and gives the bonus once the total reaches DamageFactorRequired
 * times a Moskito's hit points, then ignores hits for half a second.
 */
using Enemies;
using UnityEngine;

namespace ActionBonuses.Bonuses.OnProjectiles
{
    public class SuperFrag : ADamageBasedBonus
    {
        public override string OnBonusText { get { return "SUPERFRAG"; } }

        public float DamageFactorRequired;

        private float _damageDealt;
        private bool _lock;

        protected override void DamageDealt(TakeHits thing, float dmg)
        {
            if (_lock) return;
            _damageDealt += dmg;

            // With DamageFactorRequired at 3, the bonus needs three Moskitos' worth of damage;
            // only Reset clears the total.
            if (_damageDealt >= (DamageFactorRequired * TakeHits.MoskitoHitPoints))
            {
                GiveBonus();
                _lock = true;
                // After 0.5 seconds Unlock clears the lock so hits count again.
                Invoke("Unlock", .5f);
            }
        }
        protected override void Reset()
        {
            _damageDealt = 0f;
        }
        private void Unlock()
        {
            _lock = false;
        }
    }
}
