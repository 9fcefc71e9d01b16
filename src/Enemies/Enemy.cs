/*
 * Base class for enemies. It keeps a static list of enabled enemies and sets each one's leftward
 * velocity from the camera width and the travel-time settings. On death it reports the kill to
 * stats, fires OnEnemyKilled and plays a death sound. Speed is recomputed in Awake, in OnEnable
 * and whenever a factor changes. The static freeze methods change the shared MoskitoTravelTime and
 * then recompute every living enemy.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Enemies.Narval;
using UnityEngine;
using Init.Story;

namespace Enemies {
    
    /// <summary>
    /// All enemies must derive from this class
    /// </summary>
    public abstract class Enemy : TakeHits {
        
        public enum EnemiesTypes {
            None = 0,
            Narval = 1,
            Moskito = 2,
            Buzzkill = 3,
            Rhino = 4,
            GhostShark = 5,
            TokTok = 6,
            SpiderMama = 7,
            LittleGirl = 8,
            TwinBomb = 9,
            BigBecky = 10,
            Moskitor = 11,
            Shell = 12,
            BossBullet = 13,
            SpiderBaby = 14,
            GreenCell = 15,
            Jellyfish = 16
        }

        public enum VerticalDirection {
            UP,
            DOWN
        }

        public enum HorizontalDirection {
            LEFT,
            RIGHT
        }

        public delegate void EnemyKilledEvent();

        public static EnemyKilledEvent OnEnemyKilled;

        /// <summary>
        /// Added to in OnEnable and removed from in OnDisable, so it counts enabled enemies,
        /// whatever their hit points.
        /// </summary>
        private static readonly LinkedList<Enemy> _allLivingEnemies = new LinkedList<Enemy>();
        
        public static int NbEnemiesAlive {
            get { return _allLivingEnemies.Count; }
        }

        /// <summary>
        /// Seconds a factor-1 enemy takes to cross the visible screen width. It is shared by all
        /// enemies and changed by the freeze methods.
        /// </summary>
        public static float MoskitoTravelTime = 5f;
        public static float OriginalMoskitoTravelTime { get; private set; }

        public float ScreenTravelTimeFactor = 1.0f;

        public HorizontalDirection HorizontalDir;
        public VerticalDirection VerticalDir;

        public float DamageDealtOnImpact;

        public int Level { get; set; }
        public EnemiesTypes Type;


        private static int _nbEnemiesSpawned = 0;

        // Cache variables
        private Camera _camera;

        /// <summary>
        /// Saves the starting MoskitoTravelTime so UnFreezeAllEnemies can restore it after a
        /// freeze.
        /// </summary>
        static Enemy() {
            OriginalMoskitoTravelTime = MoskitoTravelTime;
        }

        protected override void Awake() {
            base.Awake();
            _camera = Camera.main;
            // Name is the type plus a global spawn counter that starts at 0. For example, if the
            // fourth enemy ever spawned is a Moskito, it becomes "Moskito3".
            name = Type + "" + _nbEnemiesSpawned;
            _nbEnemiesSpawned++;
            RecomputeSpeed();
        }

        private void OnEnable() {
            RecomputeSpeed();
            _allLivingEnemies.AddLast(this);
        }

        private void OnDisable() {
            _allLivingEnemies.Remove(this);
        }

        public virtual void RecomputeSpeed() {
            // The visible world width of an orthographic camera is orthographicSize × aspect × 2.
            float screenSizeX = _camera.orthographicSize * _camera.aspect * 2;
            // Speed is factor × width / travel time, pointing left. For example, width 20, factor
            // 1 and travel time 5 give −4 units/s. Factor 0 stops the enemy, and a float.MaxValue
            // travel time leaves it practically still.
            GetComponent<Rigidbody2D>().velocity = new Vector2((ScreenTravelTimeFactor * -screenSizeX) / MoskitoTravelTime, 0);
        }

        private readonly List<IEnumerator> _myCoroutines = new List<IEnumerator>();

        protected override void _doDie() {
            base._doDie();
            Stats.Instance.AddKill(Type, Level, MaxHitPoints());
            if (OnEnemyKilled != null) {
                OnEnemyKilled();
            }
            // The sound is chosen by enum order: Narval to GhostShark are small, TokTok and
            // SpiderMama medium, the rest big. Reordering the enum values changes which sound
            // plays.
            if (Type <= EnemiesTypes.GhostShark) AudioController.Play("explode_small");
            else if (Type <= EnemiesTypes.SpiderMama) AudioController.Play("explode_medium");
            else AudioController.Play("explode_big");
        }

        protected override void _doTouched() {
            // A hit that arrives after hit points are exhausted plays no sound.
            if (HitPoints <= 0) {
                return;
            }

            AudioController.Play(BounceBullets ? "shield" : "damage_enemi");
        }

        public static Enemy[] GetAllLivingEnemies() {
            Enemy[] enemies = new Enemy[_allLivingEnemies.Count];
            // Returns a snapshot copy, so enemies can be enabled or disabled while callers loop
            // over the result.
            _allLivingEnemies.CopyTo(enemies, 0);
            return enemies;
        }

        public static void FreezeAllEnemies() {
            YAMGEnemiesSpawn.Instance.RequestSpawnStop();

            // Enemies enabled during the freeze also read this value in OnEnable, so they start
            // frozen as well.
            MoskitoTravelTime = float.MaxValue;
            Enemy[] enemies = GetAllLivingEnemies();
            foreach (Enemy e in enemies) {
                e.RecomputeSpeed();
            }
        }

        public static void UnFreezeAllEnemies() {

            YAMGEnemiesSpawn.Instance.RequestSpawnResume();


            MoskitoTravelTime = OriginalMoskitoTravelTime;
            Enemy[] enemies = GetAllLivingEnemies();
            foreach (Enemy e in enemies) {
                e.RecomputeSpeed();
            }
        }

        protected void StartMyCoroutine(IEnumerator routine) {
            StartCoroutine(routine);
            // Stores the same enumerator instance because StopCoroutine(IEnumerator) needs the
            // object that was started.
            _myCoroutines.Add(routine);
        }

        protected void StopMyCoroutines() {
            foreach(IEnumerator e in _myCoroutines) {
                StopCoroutine(e);
            }
        }
    }
}
