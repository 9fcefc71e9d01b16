/*
 * Singleton that runs a level's spawns. On Start it reads the selected level's JSON, turns each
 * event into a SpawnMessage and hands it to every child Spawn. It counts enemies that are created
 * but not yet activated. When that count drops to zero, it waits for Enemy.NbEnemiesAlive to reach
 * zero and raises OnSpawnsEmpty once. Stop, resume and cancel requests are passed on to the child
 * spawners.
 */
namespace Enemies {
	using UnityEngine;
	using System.IO;
	using Boomlagoon.JSON;
	using System;

	public class YAMGEnemiesSpawn : MonoBehaviour {
        public static YAMGEnemiesSpawn Instance { get; private set; }

        public delegate void StopRequestEventHandler();

        public event StopRequestEventHandler OnStopSpawnRequested;

        public delegate void ResumeRequestEventHandler();

        public event ResumeRequestEventHandler OnResumeSpawnRequested;

        public delegate void OnEnemyCreatedEventHandler(Enemy enemy);

        public static event OnEnemyCreatedEventHandler OnEnemyCreated;

        /// <summary>
        /// While Win is set, OnSpawnsEmpty fires on every frame.
        /// </summary>
        public bool Win = false;
        public GameObject[] PatternPrefabs;
        public string LevelFile;

        [Tooltip("Some setup might require that the spawns are delayed on start (the panel showing the level name)")]
        public float StartDelay = 0.0f;

        /// <summary>
        /// The latest End seen across all spawn messages.
        /// </summary>
        public float TotalTime { get; private set; }

        /// <summary>
        /// Raised by EnemyCreated and lowered by EnemySpawned; it reads zero when every created
        /// enemy is active or cancelled.
        /// </summary>
        private int _spawnsWaiting = 0;
        private  bool _waitForAllEnemiesToBeDead = false;

        public delegate void SpawnsEmptyEvent();
        public event SpawnsEmptyEvent OnSpawnsEmpty;

        void Awake() {
            Instance = this;
        }

        void Start() {
            ReloadLevel();
        }

        public void RequestSpawnStop() {
            if (OnStopSpawnRequested != null) {
                OnStopSpawnRequested();
            }
        }

        public void RequestSpawnResume() {
            if (OnResumeSpawnRequested != null) {
                OnResumeSpawnRequested();
            }
        }

        public void CancelAndKillSpawns()
        {
            var spawners = GetComponentsInChildren<Spawn>();
            foreach (var spawner in spawners)
            {
                spawner.CancelAndKillSpawn();
            }
        }

        public void EnemyCreated(Enemy enemy) {            
            if (OnEnemyCreated != null) {
                OnEnemyCreated(enemy);
            }
            EnemyWaitingToSpawn();
        }
        public void EnemyWaitingToSpawn() {
            _spawnsWaiting++;
            // Any newly created enemy withdraws the end-of-level check until the count falls back
            // to zero.
            _waitForAllEnemiesToBeDead = false;
        }
        public void EnemySpawned() {
            _spawnsWaiting--;
            // With two enemies pending, the first activation leaves 1 and returns; the second
            // leaves 0 and arms the check in Update.
            if (_spawnsWaiting > 0) {
                return;
            }
            _waitForAllEnemiesToBeDead = true;
        }

        public void ReloadLevel() {
            var levelName = UI.MainMenu.LevelSelector.SelectedLevel;
            if (levelName == string.Empty) {
                return;
            }
            LevelFile = levelName;
            // A level file saved under persistentDataPath takes precedence; otherwise the text
            // comes from Common.Default.getJSONLevel.
            var path = Application.persistentDataPath + "/" + levelName + ".json";
            string allText = string.Empty;
            if (File.Exists(path)) {
                allText = File.ReadAllText(path);
            } else {
                allText = Common.Default.getJSONLevel(levelName);
            }

            if (allText == string.Empty) {
                return;
            }
            // Expects a JSON array of objects with enemy, start, end and quantity fields.
            JSONArray events = JSONArray.Parse(allText);
            StartSpawns(events);
        }

        public void StartSpawns(JSONArray events) {
            _waitForAllEnemiesToBeDead = false;
            foreach (JSONValue v in events) {
                JSONObject eventLine = v.Obj;
                string enemy = eventLine["enemy"].Str;
                // StartDelay shifts both ends of every event.
                float start = (float)eventLine["start"].Number + StartDelay;
                float end = (float)eventLine["end"].Number + StartDelay;
                int quantity = (int)(eventLine["quantity"].Number);
                SpawnEnemies(enemy, quantity, start, end);
            }
        }

        public void SpawnEnemies(string spawner, int quantity, float start, float end) {
            // "Rhino.2.Wall" names spawner "Rhino", level 2 and pattern "Wall"; without the later
            // parts the level is 0 and no pattern is used.
            string[] parts = spawner.Split('.');
            string spawnerPrefab = parts[0];
            int level = 0;
            GameObject pattern = null;
            if (parts.Length > 1) {
                // int.Parse throws if the level part is not a whole number.
                level = int.Parse(parts[1]);
            }
            if (parts.Length > 2) {
                // An unknown pattern name is logged and yields null, so the message falls back to
                // spreading Quantity between Start and End.
                pattern = FindPattern(parts[2]);
            }
            var args = new Spawn.SpawnMessage{Start = start, End = end, Quantity = quantity, EnemyName = spawnerPrefab, Pattern = pattern, EnemyLevel = level };
            SpawnEnemies(args);
        }

        public void SpawnEnemies(Spawn.SpawnMessage m) {
            if (m.End > TotalTime) {
                TotalTime = m.End;
            }
            var spawners = GetComponentsInChildren<Spawn>();
            foreach (var spawner in spawners) {
                spawner.SpawnSeveral(m);
            }
        }

        GameObject FindPattern(string patternName) {
            foreach (var pattern in PatternPrefabs) {
                if (pattern.name == patternName) {
                    return pattern;
                }
            }
            Debug.Log("Pattern not found: " + patternName);
            return null;
        }

        void Update() {
            if (Win) {
                if (OnSpawnsEmpty != null) {
                    OnSpawnsEmpty();
                }
            }

            if (!_waitForAllEnemiesToBeDead) {
                return;
            }

            // The level counts as empty only when no enemy is waiting and none is alive.
            if (Enemy.NbEnemiesAlive != 0) {
                return;
            }

            // Cleared so that OnSpawnsEmpty fires once each time the count drains.
            _waitForAllEnemiesToBeDead = false;

            if (OnSpawnsEmpty != null) {
                OnSpawnsEmpty();
            }
        }
	}
}
