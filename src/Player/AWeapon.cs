/*
 * Base for weapons that are deployed through the ship's animator, hold a limited number of rounds
 * read from JSON, and grant a reward after enough kills. A subclass assigns Json and then calls
 * LoadUpgrades, which resolves the progression level, fills Rounds and KillsRemaining, and runs
 * the subclass's _doLoadUpgrades hook. DeployAndUse and Retract switch InUse and the animator
 * state. NotifyWeaponFired starts listening to enemy kills. Retract keeps that listening going for
 * RewardTime seconds more and then removes it with a coroutine.
 */
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;

namespace Player {
	public abstract class AWeapon : MonoBehaviour {
		
		// Attach object created during reward in inspector
		[Tooltip("Object created on reward")]
		public GameObject RewardPrefab;

		/// <summary>
		/// Seconds after a retract during which kills still count toward the reward.
		/// </summary>
		const float RewardTime = 2.0f;
		bool _listeningForKills;
		/// <summary>
		/// Counts down on each counted kill and is refilled by RewardRequirement after every
		/// reward.
		/// </summary>
		public int KillsRemaining;

		protected JSONObject Json;
		protected JSONValue Progression;

		Animator Animator;
		
		protected abstract string DeployTrigger { get; }
		protected abstract string FiringBool { get; }	
	
		protected Vector3 ScreenCenter;
		protected Vector3 WorldScreenCenter;
		
		public int RewardRequirement => (int) Json["rewardRequirement"].Number;
		public int Reward => (int) Json["reward"].Number;
		
		public bool InUse { get; private set; }

		protected virtual void Start() {
			Animator = SpaceShip.Instance.Animator;
			
			// ScreenCenter is in pixels and WorldScreenCenter is the same point in world space,
			// flattened to z 0.
			ScreenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f);
			WorldScreenCenter = Camera.main.ScreenToWorldPoint(ScreenCenter);
			WorldScreenCenter.z = 0;
		}

		public void DeployAndUse() {
			
			if(InUse) return;

			// A weapon with no rounds left only plays the empty sound and stays retracted.
			if (Rounds <= 0) {
				AudioController.Play("Ammo_Empty_01");
				return;
			}
			
			Animator.SetTrigger(DeployTrigger);
			Animator.SetBool(FiringBool, true);
			InUse = true;
		}

		public void Retract() {
			if(!InUse) return;
		
			Animator.ResetTrigger(DeployTrigger);
			Animator.SetBool(FiringBool, false);
			InUse = false;
			
			// The subclass cleanup runs before the stop-listening coroutine starts, so a subclass
			// that stops all its coroutines there does not cancel that coroutine.
			DoRetract();
			
			// A new retract replaces any pending stop, so the grace window restarts from this
			// retract.
			if (_stopListeningForKillsCoroutine != null)
				StopCoroutine(_stopListeningForKillsCoroutine);
			_stopListeningForKillsCoroutine = StopListeningForKills();
			StartCoroutine(_stopListeningForKillsCoroutine);
		}

		protected virtual void DoRetract() {}
		
		protected void NotifyWeaponFired() {

			// Edge case where we redeploy the gun (happens when using big boss skip
			// on truck with the gun)
			if (_stopListeningForKillsCoroutine != null) {
				Enemies.Enemy.OnEnemyKilled -= CheckReward;
				StopCoroutine(_stopListeningForKillsCoroutine);
			}

			_stopListeningForKillsCoroutine = null;
			
			// Kills count only after this subscription, and only while _listeningForKills is true.
			Enemies.Enemy.OnEnemyKilled += CheckReward;
			_listeningForKills = true;
		}

		private IEnumerator _stopListeningForKillsCoroutine;
		
		/// <summary>
		/// Ends the reward window RewardTime seconds after a retract. It clears the
		/// pending-coroutine reference so that NotifyWeaponFired knows no stop is waiting.
		/// </summary>
		private IEnumerator StopListeningForKills() {
			yield return new WaitForSeconds(RewardTime);
			
			_listeningForKills = false;

			Enemies.Enemy.OnEnemyKilled -= CheckReward;

			_stopListeningForKillsCoroutine = null;
		}

		/// <summary>
		/// Returns 0 when there is no JSON, no "maxRounds" key, or no array there. Otherwise it
		/// picks the entry for the current level, so [3,5,8] at level 1 gives 5.
		/// </summary>
		public int MaxRounds {

			get {
				if (Json == null) {
					return 0;
				}

				if (!Json.ContainsKey("maxRounds")) {
					return 0;
				}

				if (Json["maxRounds"].Array == null) {
					return 0;
				}

				return (int)Json["maxRounds"].Array[(int)Progression.Number].Number;
			}
		}

		public int Rounds;

		public void LoadUpgrades() {

			// A weapon with no entry in the story progression is treated as level 0.
			Progression = Init.Story.Story.Instance.Progression[Json["id"].Str] ??
				       new JSONValue(0);
			
			KillsRemaining = RewardRequirement;
			Rounds = MaxRounds;
			_doLoadUpgrades();
		}

		public int Reload(int nb) {
			
			// Refills are capped at MaxRounds: with 4 rounds, 3 added and a maximum of 5, the
			// result is 5, and that new count is returned.
			Rounds = Mathf.Min(Rounds + nb, MaxRounds);

			return Rounds;
		}

		private void CheckReward() {

			// A RewardRequirement of 0 turns kill rewards off for this weapon.
			if (!_listeningForKills || RewardRequirement == 0) {
				return;
			}
			
			KillsRemaining--;
			if (KillsRemaining > 0) {
				return;
			}
			
			GiveReward();
			// With a requirement of 5, the fifth kill gives a reward and the counter goes back to
			// 5.
			KillsRemaining += RewardRequirement;
		}

		protected abstract void _doLoadUpgrades();
		protected abstract void GiveReward();
		
		// Necessary to avoid Console errors (when stopping play mode StopCoroutines
		// are executed and output an error since there is no Monobehaviour attached so we fix.
		protected virtual void OnDestroy() {
			if (Enemies.Enemy.OnEnemyKilled != null) {
				Enemies.Enemy.OnEnemyKilled -= CheckReward;
			}
		}
		
		public abstract bool PlayerCanMove();
	}
}
