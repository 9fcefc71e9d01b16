/*
 * A single-shot big gun. When it goes live, it uses a round, spawns the bullet at the muzzle,
 * clears CanInterruptBG and retracts at once. SupershotLaunched sets the flag again, and until
 * then PlayerCanMove reports false.
 */
using UnityEngine;

namespace Player.BigGuns.Supershot
{
	public class Supershot : ABigGun
	{
		public GameObject SuperShotBulletPrefab;
		public Transform Muzzle;

		protected override string DeployTrigger => "TriggerSupershot";
		protected override string FiringBool => "FiringSupershot";

		public override bool PlayerCanMove() {
			return SpaceShip.Instance.CanInterruptBG;
		}

		private void SupershotIsLive() {
			
			--Rounds;
			
			AudioController.Play("supershot");
			
			SpaceShip.Instance.CanInterruptBG = false; // The ability is still active (i.e. the bullet is right in front of the truck)
			var superBullet = Instantiate(SuperShotBulletPrefab);
			superBullet.transform.position = Muzzle.position;
			
			NotifyWeaponFired();
			
			SpaceShip.Instance.RetractBigGun();
		}

		private void SupershotLaunched()
		{
			SpaceShip.Instance.CanInterruptBG = true;
		}

		public override BigGunType BigGun => BigGunType.SUPERSHOT;

		protected override void _doLoadUpgrades() {
			// The level's power becomes the prefab's HitPoints, which later instances copy.
			SuperShotBulletPrefab.GetComponent<Cannon.Bullets.Bullet>().HitPoints =
				(float) Json["power"].Array[(int)Progression.Number].Number;
		
		}
	}
}
