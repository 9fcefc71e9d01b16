/*
 * Napalm area that, in normal mode, damages enemies inside its trigger over time and counts
 * entries per enemy type. It reports that count through a static callback when deactivated. In
 * boss mode it moves to the Enemies layer and only disables objects tagged "laser".
 */
using System;
using System.Collections.Generic;
using Enemies;
using UnityEngine;

namespace Player.SpecialAbilities.NapalmShot
{
    public class NapalmCloud : MonoBehaviour
    {
        public GameObject ExplosionPrefab;
        public float      Damage;
        public float      Interval;
        public bool       BossNapalm;


        public Action OnCloudLoaded;

        /// <summary>
        /// The same dictionary is passed to OnNapalmCloudEnded and cleared by the next Activate, so
        /// listeners must copy it to keep the counts.
        /// </summary>
        private readonly Dictionary<Enemy.EnemiesTypes, int> _affectedEnemies = new Dictionary<Enemy.EnemiesTypes, int>();

        // Use this for initialization
        private void Start()
        {
            // Also fires OnNapalmCloudEnded once, with an empty count, when the cloud first
            // starts.
            Deactivate();
        }

        public delegate void OnNapalmCloudEndedHandler(Dictionary<Enemy.EnemiesTypes, int> enemiesDamaged);

        /// <summary>
        /// Starts as a no-op, so a call works with no listeners. It is a public field, so assigning
        /// it replaces the listeners instead of adding to them.
        /// </summary>
        public static OnNapalmCloudEndedHandler OnNapalmCloudEnded = (a) => { };

        public void Deactivate()
        {
            GetComponent<BoxCollider2D>().enabled = false;
            Common.ScreenShake.Instance.ConstantStress(0);

            if (OnNapalmCloudEnded != null)
                OnNapalmCloudEnded(_affectedEnemies);
        }

        public void Activate()
        {
            GetComponent<BoxCollider2D>().enabled = true;
            _affectedEnemies.Clear();
            // Shake stress stays at 0.6 until Deactivate sets it back to 0.
            Common.ScreenShake.Instance.ConstantStress(0.6f);
        }

        private void OnTriggerEnter2D(Collider2D coll)
        {
            if (BossNapalm)
            {
                if (coll.tag != "laser")
                    return;

                coll.gameObject.SetActive(false);
            }
            else
            {
                if (coll.tag != "enemy")
                    return;


                var enemy = coll.GetComponent<Enemy>();
                int existingCount;
                // Counts entries, not distinct enemies: one enemy entering twice adds 2 to its
                // type.
                if (_affectedEnemies.TryGetValue(enemy.Type, out existingCount))
                {
                    _affectedEnemies[enemy.Type] = existingCount + 1;
                }
                else
                {
                    _affectedEnemies.Add(enemy.Type, 1);
                }
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (BossNapalm || other.tag != "enemy")
                return;

            var enemy = other.GetComponent<Enemy>();
            // Reapplied on every stay callback, with Interval × 10 as an argument. An Interval of
            // 0.2 passes 2.
            DOTEffect.ApplyDOT("Napalm", enemy, Interval, Damage, Interval * 10, 1, ExplosionPrefab);
        }

        private void OnTriggerExit2D(Collider2D coll)
        {
            if (!BossNapalm)
            {
                var dotEffect = coll.GetComponent<DOTEffect>();
                // Only the damage effect on the leaving collider is stopped, and only in normal
                // mode.
                if (dotEffect != null)
                    dotEffect.StopDOT();
            }
        }

        public void CloudLoaded()
        {
            if (OnCloudLoaded != null)
                OnCloudLoaded();
        }

        public void EnableBossBehaviour()
        {
            BossNapalm           = true;
            // Putting the cloud on the Enemies layer changes which colliders it can touch through
            // the physics layer settings.
            gameObject.layer     = LayerMask.NameToLayer("Enemies");
        }
    }
}
