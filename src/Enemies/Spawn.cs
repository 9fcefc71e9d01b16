/*
 * Spawns enemies for level events that name this spawner's GameObject. Each enemy is instantiated,
 * deactivated, parented here and queued with a delay, which a coroutine counts down in physics
 * steps before activating it. Creation raises the YAMGEnemiesSpawn waiting count through
 * EnemyCreated, and each activation or cancellation lowers it through EnemySpawned. Stop and
 * resume requests stop and restart those coroutines. Because the remaining delay lives in the
 * queued entry, a resumed wait continues where it left off.
 */
namespace Enemies {
	using UnityEngine;
	using System.Collections.Generic;

    // responsible for spawning enemies at a given Start and End
    // which have an Enemy script attached somewhere
	public class Spawn : MonoBehaviour {

        public GameObject LowerBound;
        public GameObject UpperBound;
        /// <summary>
        /// Indexed by enemy level: SpawnOne instantiates Items[level] and stamps that same number
        /// as the enemy's Level.
        /// </summary>
        public GameObject[] Items;

        private List<SpawnArgs> _waitingToSpawn;

        private void Awake() {
            _waitingToSpawn = new List<SpawnArgs>();
        }

        protected void Start() {
            // Reads the singleton set in YAMGEnemiesSpawn.Awake, so that Awake has to run before
            // this Start.
            YAMGEnemiesSpawn.Instance.OnStopSpawnRequested += StopSpawning;
            YAMGEnemiesSpawn.Instance.OnResumeSpawnRequested += ResumeSpawning;
        }

        void OnDrawGizmos() {
            if(LowerBound == null ||
               UpperBound == null) {
                return;
            }

            Gizmos.DrawLine(LowerBound.transform.position,
                            UpperBound.transform.position);
        }

        protected class SpawnArgs {
            /// <summary>
            /// Remaining seconds before activation. The coroutine lowers it in place, so stopping
            /// and restarting keeps the progress.
            /// </summary>
            public float Wait;
            public GameObject Item;
        }

        public struct SpawnMessage {
            public string EnemyName;
            public int EnemyLevel;
            public GameObject Pattern;
            public int Quantity;
            public float Start, End;
        }

        public virtual void SpawnSeveral(SpawnMessage m) {
            // Every spawner receives every message; only the one whose GameObject name matches,
            // ignoring case, acts on it.
            if (!string.Equals(m.EnemyName, gameObject.name, System.StringComparison.CurrentCultureIgnoreCase)) {
                return;
            }

            // A pattern places one enemy on each of its children's world positions, and all of
            // them are released together at Start; Quantity and End are not used here.
            if (m.Pattern != null) {
                // the number of "spawns" it's the number of children in the desired pattern
                for (int i = 0; i < m.Pattern.transform.childCount; ++i) {
                    GameObject g = SpawnOne(m.EnemyLevel, m.Pattern.transform.GetChild(i).transform.position);
                    g.SetActive(false);
                    var args = new SpawnArgs {Wait = m.Start, Item = g};
                    _waitingToSpawn.Add(args);
                    StartCoroutine(SpawnOneDelayed(args));
                }
            }
            else {
                // adjust times because quantity doesn't take into account "spawn at the start"
                float step = (m.End - m.Start) / (m.Quantity + 1);

                for (int i = 1; i <= m.Quantity; ++i) {
                    GameObject g = SpawnOne(m.EnemyLevel);
                    g.SetActive(false);
                    var args = new SpawnArgs {Wait = m.Start + (step * i), Item = g};
                    _waitingToSpawn.Add(args);
                    StartCoroutine(SpawnOneDelayed(args));
                }
            }
        }

        /// <summary>
        /// Spawns level 0 with no delay and no deactivation, then calls EnemySpawned to balance the
        /// count that EnemyCreated raised.
        /// </summary>
        public void SpawnOne() {
            SpawnOne(0);
            YAMGEnemiesSpawn.Instance.EnemySpawned();
        }

        protected virtual GameObject SpawnOne(int index, Vector3? position = null) {
            GameObject item = Instantiate(Items[index]);

            Enemy enemy = item.GetComponent<Enemy>();
            // If the root has no Enemy, every Enemy below it gets the level instead.
            if (enemy != null) {
                enemy.Level = index;
            } else {
                Enemy[] sub_enemies = item.GetComponentsInChildren<Enemy>();
                foreach (var sub_enemy in sub_enemies) {
                    sub_enemy.Level = index;
                }
            }

            item.transform.position = position ?? SpawnLocation();
            item.transform.parent = transform;

            YAMGEnemiesSpawn.Instance.EnemyCreated(enemy);
            return item;
        }

        protected System.Collections.IEnumerator SpawnOneDelayed(SpawnArgs args) {
            while (args.Wait > 0) {
                yield return new WaitForFixedUpdate();
                args.Wait -= Time.fixedDeltaTime;
            }
            YAMGEnemiesSpawn.Instance.EnemySpawned();
            _waitingToSpawn.Remove(args);
            args.Item.SetActive(true);
            yield break;
        }

        /// <summary>
        /// Pending entries are settled and dropped, then every ExplodingPiecesEnemy below this
        /// spawner, inactive ones included, is dealt its full hit points.
        /// </summary>
        public void CancelAndKillSpawn() {
            // A pending entry never went through SpawnOneDelayed, so its count is settled here.
            foreach (var pending in _waitingToSpawn) {
                YAMGEnemiesSpawn.Instance.EnemySpawned();
            }
            _waitingToSpawn.Clear();
            for (int i = 0; i < transform.childCount; i++) {
                var children = transform.GetChild(i).GetComponentsInChildren<ExplodingPiecesEnemy>(true);
                if (children.Length == 0) {
                    continue;
                }
                foreach (var child in children) {
                    if (child.gameObject.activeSelf && child.HitPoints <= 0) {
                        continue; // already in explosion mode, leave it be
                    }
                    child.Touched(child.HitPoints);
                }
            }
            // Stops the coroutines of the entries just settled; otherwise they would report
            // EnemySpawned again and activate their enemies.
            StopAllCoroutines();
        }

        /// <summary>
        /// Unity stops coroutines when the GameObject is deactivated, so re-enabling restarts one
        /// for each pending entry; Awake has already built the list.
        /// </summary>
        void OnEnable() {
            ResumeSpawning();
        }

        void ResumeSpawning() {
            foreach(var all in _waitingToSpawn) {
                StartCoroutine("SpawnOneDelayed", all);
            }
        }

        void StopSpawning() {
            StopAllCoroutines();
        }

        protected virtual Vector3 SpawnLocation() {
            Vector3 totalrange = (UpperBound.transform.position - LowerBound.transform.position);
            // Random.value lies in [0, 1], so the point can fall anywhere on the segment between
            // the bounds.
            return LowerBound.transform.position + totalrange*Random.value;
        }

        private void OnDestroy() {
            if (YAMGEnemiesSpawn.Instance != null) {
                YAMGEnemiesSpawn.Instance.OnStopSpawnRequested -= StopSpawning;
                YAMGEnemiesSpawn.Instance.OnResumeSpawnRequested -= ResumeSpawning;
            }
        }
    }
}
