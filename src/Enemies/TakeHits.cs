/*
 * Tracks an enemy's hit points and turns each hit into events, a possible death and a small push.
 * Subclasses hook in through _doTouched, which runs before the events, and _doDie, which runs
 * after them.
 */
namespace Enemies {
	using UnityEngine;

	public class TakeHits : MonoBehaviour {
		public delegate void TouchedEvent(float damage, bool wasKilled);			
		public static event TouchedEvent OnAnyEnemyTouched;
		public event TouchedEvent OnTouched;

		public static readonly int MoskitoHitPoints = 1;
		public float HitPointsFactor;
		public bool BounceBullets;

		public float HitPoints;
		
		virtual protected void Awake () {
			HitPoints = MaxHitPoints();
		}

		protected float MaxHitPoints() {
			return HitPointsFactor*MoskitoHitPoints;
		}

		/// <summary>
		/// Applies the specified damage and returns the damage actually taken.
		/// </summary>
		/// <param name="damage">Damage.</param>
		public float Touched(float damage) {
			// Once dead, further hits do nothing and report 0.
			if (HitPoints <= 0) {
				return 0;
			}

			// The reported damage is capped at the hit points left: with 3 left and 5 dealt, it
			// reports 3 while HitPoints falls to -2.
			var dmg = HitPoints - damage > 0 ? damage : HitPoints; 
			HitPoints -= damage;
			_doTouched();

			bool wasKilled = HitPoints <= 0;

			if (OnAnyEnemyTouched != null && !BounceBullets) {
				OnAnyEnemyTouched(dmg, wasKilled);
			}

			if (OnTouched != null) {
				OnTouched(dmg, wasKilled);
			}

			if (wasKilled) {
				_doDie();
			}

			Kickback(dmg);

			return dmg;
		}

		public void Kickback(float strength) {
			float kick = strength/HitPointsFactor/5;
			transform.position += new Vector3(kick, 0f, 0f);
		}

		virtual protected void _doDie() {
			Destroy(gameObject);
		}

		virtual protected void _doTouched() {
			AudioController.Play("shield");
		}
	}
}
