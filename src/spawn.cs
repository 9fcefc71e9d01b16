/*
 * Creates enemies from Items in an inactive state and activates each after a delay counted in
 * fixed-update steps. SpawnSeveral acts only on messages whose EnemyName matches this object's
 * name. It uses either a pattern's child positions with one shared delay, or Quantity evenly
 * spaced delays between Start and End. Pending spawns stay in _waitingToSpawn, so the
 * YAMGEnemiesSpawn stop and resume events and re-enabling can halt and restart their countdowns.
 * CancelAndKillSpawn clears them and kills the spawned enemies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawn : MonoBehaviour {
	public GameObject LowerBound;
	public GameObject UpperBound;
	public GameObject[] Items;

	/// <summary>
	/// Spawns still counting down; each entry is removed when its enemy is activated.
	/// </summary>
	List<SpawnArgs> _waitingToSpawn;

	private void Awake() {
		_waitingToSpawn = new List<SpawnArgs>();
	}

	private void Start() {
		// These handlers are removed in OnDestroy.
		YAMGEnemiesSpawn.Instance.OnStopSpawnRequested += StopSpawning;
		YAMGEnemiesSpawn.Instance.OnResumeSpawnRequested += ResumeSpawning;
	}

	private void OnDrawGizmos() {
		if (LowerBound != null && UpperBound != null)
			Gizmos.DrawLine(LowerBound.transform.position, UpperBound.transform.position);
	}

	public struct SpawnMessage {
		public string EnemyName;
		public int EnemyLevel;
		public GameObject Pattern;
		public int Quantity;
		public float Start;
		public float End;
	}

	public virtual void SpawnSeveral(SpawnMessage m) {
		// The name comparison ignores case.
		if (!String.Equals(m.EnemyName, gameObject.name, StringComparison.CurrentCultureIgnoreCase))
			return;

		if (m.Pattern != null) {
			for (int i = 0; i < m.Pattern.transform.childCount; ++i) {
				var instance = SpawnOne(m.EnemyLevel, m.Pattern.transform.GetChild(i).transform.position);
				instance.SetActive(false);
				var args = new SpawnArgs() { Wait = m.Start, Item = instance };
				_waitingToSpawn.Add(args);
				StartCoroutine(SpawnOneDelayed(args));
			}
		} else {
			// The span is split into Quantity + 1 gaps so neither end is used, e.g. Start 0, End 5
			// and Quantity 4 give waits of 1, 2, 3 and 4 seconds.
			var delta = (m.End - m.Start) / (m.Quantity + 1);
			for (int i = 1; i <= m.Quantity; ++i) {
				var instance = SpawnOne(m.EnemyLevel, null);
				instance.SetActive(false);
				var args = new SpawnArgs() { Wait = m.Start + delta * i, Item = instance };
				_waitingToSpawn.Add(args);
				StartCoroutine(SpawnOneDelayed(args));
			}
		}
	}

	public void SpawnOne() {
		SpawnOne(0, null);
	}
	
	/// <summary>
	/// Sets Level on the root Enemy or, when there is none, on every child Enemy. It places the
	/// instance at the given position or at SpawnLocation, and parents it to the spawner so
	/// CancelAndKillSpawn can find it.
	/// </summary>
	protected virtual GameObject SpawnOne(int index, Vector3? position) {
		var instance = Instantiate(Items[index]);
		var enemyInstance = instance.GetComponent<Enemy>();
		if (enemyInstance != null) {
			enemyInstance.Level = index;
		} else {
			var enemies = instance.GetComponentsInChildren<Enemy>();
			foreach (var t in enemies)
				t.Level = index;
		}
		instance.transform.position = position != null ? position.Value : SpawnLocation();
		instance.transform.parent = transform;

		YAMGEnemiesSpawn.Instance.EnemyCreated(enemyInstance);

		return instance;
	}

	protected IEnumerator SpawnOneDelayed(SpawnArgs args) {
		// Wait is reduced on the shared SpawnArgs object, so a countdown restarted by
		// ResumeSpawning continues with the time that is left.
		while (args.Wait > 0) {
			yield return new WaitForFixedUpdate();
			args.Wait -= Time.fixedDeltaTime;
		}

		YAMGEnemiesSpawn.Instance.EnemySpawned();
		_waitingToSpawn.Remove(args);
		args.Item.SetActive(true);
	}

	public void CancelAndKillSpawn() {
		_waitingToSpawn.Clear();

		for (int i = 0; i < transform.childCount; ++i) {
			var childEnemies = transform.GetChild(i).GetComponentsInChildren<ExplodingPiecesEnemy>(true);
			if (childEnemies.Length == 0)
				continue;

			foreach (var enemy in childEnemies) {
				// Enemies with no hit points left are skipped; the others take damage equal to
				// their remaining hit points. Ones still inactive also report EnemySpawned,
				// because their delayed activation is cancelled below.
				if (enemy.HitPoints <= 0)
					continue;
				enemy.Touched(enemy.HitPoints);
				if (!enemy.gameObject.activeSelf) {
					YAMGEnemiesSpawn.Instance.EnemySpawned();
				}
			}
		}
		// Ends every pending countdown coroutine.
		StopAllCoroutines();
	}

	protected class SpawnArgs {
		public float Wait;
		public GameObject Item;
	}

	private void OnEnable() {
		// Awake has already created the list by then. Restarts the countdowns, because
		// deactivating the object stops its coroutines.
		ResumeSpawning();
	}

	private void ResumeSpawning() {
		foreach (var arg in _waitingToSpawn) {
			StartCoroutine("SpawnOneDelayed", arg);
		}
	}

	private void StopSpawning() {
		StopAllCoroutines();
	}

	protected virtual Vector3 SpawnLocation() {
		// Picks a uniformly random point on the segment between the two bounds.
		var deltaPos = UpperBound.transform.position - LowerBound.transform.position;
		return LowerBound.transform.position + deltaPos*UnityEngine.Random.value;
	}

	private void OnDestroy() {
		if (YAMGEnemiesSpawn.Instance != null) {
			YAMGEnemiesSpawn.Instance.OnStopSpawnRequested -= StopSpawning;
			YAMGEnemiesSpawn.Instance.OnResumeSpawnRequested -= ResumeSpawning;
		}
	}
}
