/*
 * A big gun that, when it goes live, uses one round and shocks every living enemy for
 * ShockDamageFactor times TakeHits.MoskitoHitPoints, then freezes all enemies for FreezeTime
 * seconds. A factor of 3 deals three Moskito hit-point amounts to each enemy. Each hit spawns an
 * effect. A killed enemy gets it at its last position for 1 second, and a survivor gets it
 * attached for 2 seconds.
 */
using System.Collections;
using Enemies;
using UnityEngine;

namespace Player.BigGuns.TeslaGun
{
	public class TeslaGun : ABigGun
	{
		public GameObject HitPrefab;
		
		public float ShockDamageFactor;

		public float FreezeTime;
		
		public delegate void DamageDealtEvent(TakeHits thing, float dmg);
		public event DamageDealtEvent OnDamageDealt;
		
		protected override string DeployTrigger => "TriggerTesla";
		protected override string FiringBool => "FiringTesla";

		private void TeslaIsLive() {
			--Rounds;

			NotifyWeaponFired();
			AudioController.Play("tesla_gun");

			Enemy[] allEnemies = Enemy.GetAllLivingEnemies();

			foreach (var enemy in allEnemies) {

				var effect = Instantiate(HitPrefab);
				// Adds a random rotation between 0 and 180 degrees.
				effect.transform.Rotate(Vector3.forward, Random.value * 180f);
				
				var dealtDamage = enemy.Touched(ShockDamageFactor * TakeHits.MoskitoHitPoints);

				if (OnDamageDealt != null) {
					OnDamageDealt.Invoke(enemy, dealtDamage);
				}

				// A dead enemy's effect is not parented to it, so it stays where the enemy died.
				if (enemy.HitPoints <= 0) {
					effect.transform.position = enemy.transform.position;
					Destroy(effect, 1);
				}
				else {
					effect.transform.parent = enemy.transform;
					effect.transform.localPosition = Vector3.zero;
					Destroy(effect, 2);
				}
			}

			StartCoroutine(FreezeAndGo());
		}

		void TeslaFired() {
		
			SpaceShip.Instance.RetractBigGun();
		}
		
		/// <summary>
		/// The coroutine runs on this component, so the unfreeze depends on it staying active for
		/// FreezeTime.
		/// </summary>
		private IEnumerator FreezeAndGo() {
			
			Enemy.FreezeAllEnemies();
			
			yield return new WaitForSeconds(FreezeTime);
			
			Enemy.UnFreezeAllEnemies();
		}

		/// <summary>
		/// The player is held in place for as long as the gun is deployed.
		/// </summary>
		public override bool PlayerCanMove() {
			return !InUse;
		}

		public override BigGunType BigGun => BigGunType.TESLA_GUN;

		protected override void _doLoadUpgrades() {
			ShockDamageFactor = (float) Json["power"].Array[(int)Progression.Number].Number;
		}
	}
}
