/*
 * A continuous beam big gun. While its visual is active, each frame it drains rounds at
 * CostPerSecond and damages every tagged enemy on a rightward raycast from the muzzle. Rounds and
 * damage are kept as floats so that fractions carry over between frames. LaserIsLive shows the
 * beam and seeds those floats, and DoRetract hides it.
 */
using UnityEngine;
using Enemies;

namespace Player.BigGuns.Laser
{
	public class Laser : ABigGun
	{
		public Transform Muzzle;
		public float CostPerSecond;
		public float DamagePerSecond;

		public GameObject LaserShotVisual;
		private GameObject _laserShotVisual;
		public GameObject LaserHitPrefab;
        
		/// <summary>
		/// The fractional ammo pool that Rounds is truncated from while the beam is active.
		/// </summary>
		private float _floatRounds;

		/// <summary>
		/// Leftover fractional damage carried into the next frame.
		/// </summary>
		private float _floatDamages;
		
		public delegate void DamageDealtEvent(TakeHits thing, float dmg);
		public event DamageDealtEvent OnDamageDealt;
		public delegate void DamageFrameEndedEvent();

		public event DamageFrameEndedEvent OnDamageFrameEnded;
		
		protected override string DeployTrigger => "TriggerLaser";
		protected override string FiringBool => "FiringLaser";

		private void Start() {
			
			base.Start();
			
			_laserShotVisual = Instantiate(LaserShotVisual);
			_laserShotVisual.transform.parent = Muzzle;
			_laserShotVisual.transform.localPosition = Vector2.zero;
			var spriteBounds = _laserShotVisual.GetComponent<SpriteRenderer>().sprite.bounds;

			var spriteWidth = spriteBounds.size.x;
			
			var rightScreenEdgeDist =
				Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f, 0)).x - transform.position.x;
			
			// Scales the beam to reach the right screen edge: with 8 world units from this
			// object's x to the edge and a sprite 2 units wide, the x scale becomes 4.
			_laserShotVisual.transform.localScale = new Vector3(rightScreenEdgeDist / spriteWidth, _laserShotVisual.transform.localScale.y, _laserShotVisual.transform.localScale.z);
			
			_laserShotVisual.SetActive(false);
		}

		void Update() {
			
			if (!_laserShotVisual.activeSelf) return;
			
			var delta = Time.deltaTime * CostPerSecond;
			
			// The gun asks to retract when fewer than one round would remain after this frame.
			// This frame's drain and damage still apply.
			if (_floatRounds < delta + 1) {
				
				SpaceShip.Instance.RetractBigGun();
			}

			_floatRounds -= delta;
			Rounds = (int)_floatRounds;
			
			_floatDamages += Time.deltaTime * DamagePerSecond;
			// At 30 damage per second and 60 frames per second, each frame adds 0.5, so 1 point is
			// dealt every other frame. Frames that deal 0 still hit targets.
			var intDamageToDeal = (int) _floatDamages;
			_floatDamages -= intDamageToDeal;
			
			var allHits = Physics2D.RaycastAll(Muzzle.position, Vector2.right);

			foreach (var hit in allHits) {
				
				if (hit.collider == null || hit.collider.tag != "enemy") {
					continue;
				}

				var victim = hit.collider.GetComponent<TakeHits>();

				if (victim == null) continue;

				// Every enemy along the ray is hit, not only the first one, and a hit effect is
				// spawned on each of them every frame.
				var dealtDamage = victim.Touched(intDamageToDeal);

				var laserHit = Instantiate(LaserHitPrefab);
				laserHit.transform.position = victim.transform.position;
				
				if (OnDamageDealt != null) {
					OnDamageDealt.Invoke(victim, dealtDamage);
				}
			}

			// Fires once per active frame after all victims are processed.
			if (OnDamageFrameEnded != null) {
				OnDamageFrameEnded.Invoke();
			}
		}
		
		private void LaserIsLive() {
			
			// The beam starts only if the gun is still deployed.
			if (!InUse) return;
			
			AudioController.Play("laser");
			
			_laserShotVisual.SetActive(true);
			// The float pool starts from the whole-round count at fire time.
			_floatRounds = Rounds;
			_floatDamages = 0;

			NotifyWeaponFired();
		}

		protected override void DoRetract() {
			
			_laserShotVisual.SetActive(false);
			AudioController.Stop("laser");
		}
		
		public override bool PlayerCanMove() { return true; }

		public override BigGunType BigGun => BigGunType.LASER;

		protected override void _doLoadUpgrades() {
			DamagePerSecond = (float) Json["power"].Array[(int)Progression.Number].Number;
		}
	}
}
