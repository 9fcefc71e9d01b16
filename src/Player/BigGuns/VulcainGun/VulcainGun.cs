/*
 * An automatic big gun. While it is deployed and live, Update fires pooled bullets one after
 * another, cycling through FiringAngles. A DoFire coroutine gates each shot by 1/RateOfFire
 * seconds. Running out of rounds makes it ask the ship to retract, and DoRetract stops the gating
 * coroutines and closes the gate.
 */
using System.Collections;
using UnityEngine;

namespace Player.BigGuns.VulcainGun
{
	public class VulcainGun : ABigGun
	{
		public Transform BulletOrigin;
		public Transform Muzzle;
		public BulletPool BulletPool;

		private float _bulletDamageFactor;
		private bool _canFire;
		public float[] FiringAngles;
		private int _currentFiringAngleIndex;

		[HideInInspector]
		public float RateOfFire;

		protected override string DeployTrigger => "TriggerVulcain";
		protected override string FiringBool => "FiringVulcain";

		private void Start() {
			
			base.Start();
			
			_currentFiringAngleIndex = 0;
			// Three shots per cannon cooldown, so a cooldown of 0.5 seconds gives 6 shots per
			// second.
			RateOfFire = 3f / SpaceShip.Instance.CannonCooldown;
		}

		public override bool PlayerCanMove() {
			return true;
		}

		private void VulcainIsLive() {
		
			_canFire = true;
			NotifyWeaponFired();
		}

		protected override void DoRetract() {
			// This runs before the base Retract starts its stop-listening coroutine, so that
			// coroutine is not cancelled here.
			StopAllCoroutines();
			_canFire = false;
		}

		void Update() {

			if (InUse && _canFire) {
				Shoot();
			}
		}

		void Shoot() {

			if (Rounds <= 0) {
				SpaceShip.Instance.RetractBigGun();
			}
			else {
				
				--Rounds;
				AudioController.Play("vulcain");
				
				var bullet = BulletPool.GetVulcainBullet();
				
				bullet.transform.position = Muzzle.position;
				// Rotating around BulletOrigin rather than the muzzle fans the shots out from one
				// point.
				bullet.transform.RotateAround(BulletOrigin.position, Vector3.forward, FiringAngles[_currentFiringAngleIndex]);
				bullet.gameObject.SetActive(true);
				
				bullet.HitPoints = _bulletDamageFactor;
				
				// The angle index wraps, so with three angles it goes 0, 1, 2, 0.
				_currentFiringAngleIndex = (_currentFiringAngleIndex + 1) % FiringAngles.Length;
				
				StartCoroutine(DoFire());
			}
		}

		private IEnumerator DoFire() {
			// Closing the gate before waiting makes each Shoot call start only one delay, which
			// gives the fire rate.
			_canFire = false;

			yield return new WaitForSeconds(1f / RateOfFire);

			_canFire = true;
		}
	

		public override BigGunType BigGun => BigGunType.VULCAIN_GUN;

		protected override void _doLoadUpgrades() {
			_bulletDamageFactor = (float) Json["power"].Array[(int)Progression.Number].Number;
		}
	}
}
