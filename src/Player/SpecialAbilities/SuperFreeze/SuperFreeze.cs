using System;
using System.Collections;
using Enemies;
using UnityEngine;

namespace Player.SpecialAbilities.SuperFreeze
{
    /// <summary>
    /// Freezes every living enemy and the spawns for FreezeDuration seconds, the ability's power.
    /// </summary>
    public class SuperFreeze : ASpecialAbility
    {
        public static event Action<Enemy[]> OnFreeze;

        public float FreezeDuration;

        public override SpecialAbilities SpecialAbilityType
        {
            get { return SpecialAbilities.TIMEFREEZE; }
        }

        public override bool PlayerCanMove()
        {
            return true;
        }

        private void SpecialAbilityIsLive()
        {
            // A disabled component can still get this call, so only the equipped ability fires.
            if (!enabled)
                return;

            --Rounds;
            NotifyWeaponFired();
            StartCoroutine(DoFreeze());
        }

        private IEnumerator DoFreeze()
        {
            var frozenEnemies = Enemy.GetAllLivingEnemies();
            Enemy.FreezeAllEnemies();
            if (OnFreeze != null)
                OnFreeze(frozenEnemies);

            yield return new WaitForSeconds(FreezeDuration);

            Enemy.UnFreezeAllEnemies();
            SpaceShip.Instance.RetractSpecialAbility();
        }

        protected override void _doLoadUpgrades()
        {
            FreezeDuration = (float) Json["power"].Array[(int) Progression.Number].Number;
        }
    }
}
