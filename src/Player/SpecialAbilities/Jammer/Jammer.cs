/*
 * Jammer special ability. On use it spends a round, removes bullet-bouncing obstacles, and pulls
 * every living enemy toward the vertical screen center. After JamDuration it undoes the effect,
 * and static events mark the start and end of the jam.
 */
using System;
using System.Collections;
using Enemies;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player.SpecialAbilities.Jammer
{
    public class Jammer : ASpecialAbility
    {
        public static event Action OnJammed;
        public static event Action OnUnjammed;

        public float JamDuration;
        public float WarmupDuration;

        private bool _canMove;

        public GameObject WavePrefab;
        private GameObject _wave;

        private void Start()
        {
            base.Start();

            _canMove = true;
            _wave = Instantiate(WavePrefab);
            _wave.SetActive(false);
        }

        private void SpecialAbilityIsLive()
        {
            // Every ability component may sit on the ship, so only the enabled, equipped one
            // reacts.
            if (!enabled)
                return;

            --Rounds;
            NotifyWeaponFired();
            // Started by name, so it can also be stopped by name.
            StartCoroutine("DoJam");
        }

        public override bool PlayerCanMove()
        {
            return _canMove;
        }

        public override SpecialAbilities SpecialAbilityType
        {
            get { return SpecialAbilities.JAMMER; }
        }

        private IEnumerator DoJam()
        {
            AudioController.Play("jammer");
            if (OnJammed != null)
                OnJammed();
            _wave.SetActive(true);

            TakeHits[] obstacles = FindObjectsOfType<TakeHits>();
            for (int i = 0; i < obstacles.Length; i++)
            {
                // Only obstacles with BounceBullets set are destroyed. Other TakeHits objects
                // stay.
                if (obstacles[i].BounceBullets)
                {
                    Destroy(obstacles[i].gameObject);
                }
            }

            var centerY = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height/2, 0)).y;

            foreach (Enemy enemy in Enemy.GetAllLivingEnemies())
            {
                float y = enemy.transform.position.y;
                float offsetY = centerY - y;
                // Adds a vertical speed equal to ScreenTravelTimeFactor toward the center for the
                // time needed to cover the gap. With the center at 0, the enemy at y 3 and a
                // factor of 2, it adds -2 for 1.5 seconds, which is an extra 3 units.
                var offset = Vector2.up * Mathf.Sign(offsetY) * enemy.ScreenTravelTimeFactor;
                float travelTime = Mathf.Abs(offsetY) / enemy.ScreenTravelTimeFactor;
                enemy.GetComponent<Rigidbody2D>().velocity += offset;
                StartCoroutine(ResetVelocity(enemy, travelTime));

            }

            yield return new WaitForSeconds(JamDuration);
            if (OnUnjammed != null)
                OnUnjammed();
            AudioController.Stop("jammer");
            SpaceShip.Instance.RetractSpecialAbility();
            _wave.SetActive(false);
        }

        private IEnumerator ResetVelocity(Enemy enemy, float inSeconds)
        {
            yield return new WaitForSeconds(inSeconds);
            // Enemies that died or were destroyed during the push are skipped.
            if (enemy != null && enemy.HitPoints > 0)
            {
                enemy.RecomputeSpeed();
            }
        }


        protected override void _doLoadUpgrades()
        {
            // JamDuration from the inspector is overwritten by the upgrade value once the story
            // loads.
            JamDuration = (float)Json["power"].Array[(int)Progression.Number].Number;
        }
    }
}
