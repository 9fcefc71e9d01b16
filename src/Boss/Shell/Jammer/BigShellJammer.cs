/*
 * Shields living enemies and jams the player ship for a fixed time. Start builds a pool of 15
 * inactive shields parented to this object. After a one-second warm-up, StartJammer moves pooled
 * shields onto living enemies, sets the ship's Jammed flag and shows the wave effect. StopJammer
 * brings every shield back under this object, hides it, clears Jammed and the wave, and triggers
 * the stop animation. It runs at the natural end, on Interrupt and on destruction, so the ship is
 * not left jammed.
 */
namespace Boss.Shell.Jammer
{
    using UnityEngine;
    using System;
    using Enemies;
    using System.Collections;

    public class BigShellJammer : ABossWeapon
    {
        public float Duration;
        public GameObject ShieldPrefab;
        public GameObject WaveAnim;

        /// <summary>
        /// The pool has a fixed size, which limits how many enemies can be shielded at once.
        /// </summary>
        private GameObject[] _shieldPool;

        void Start()
        {
            base.Start();
            _shieldPool = new GameObject[15];
            for (int i = 0; i < _shieldPool.Length; ++i)
            {
                _shieldPool[i] = Instantiate(ShieldPrefab);
                _shieldPool[i].SetActive(false);
                _shieldPool[i].transform.parent = transform;
            }
            WaveAnim.SetActive(false);
        }

        override public void Use(Action after)
        {
            StartCoroutine(DoJammer(after)); 
        }

        public override void Interrupt()
        {
            StopAllCoroutines();
            StopJammer(); 
        }

        private IEnumerator DoJammer(Action after)
        {
            Animator.SetTrigger("StartJammer");
            yield return new WaitForSeconds(1);
            StartJammer();
            yield return new WaitForSeconds(Duration);
            StopJammer();
            after();
        }

        private void StartJammer()
        {
            var allEnemies = Enemy.GetAllLivingEnemies();

            // For example, with 20 living enemies only the first 15 in the returned array get a
            // shield.
            var elementsInPool = Mathf.Min(allEnemies.Length, _shieldPool.Length);

            for (var idx = 0; idx < elementsInPool; ++idx)
            {
                var shield = _shieldPool[idx];
                var enemy = allEnemies[idx];

                shield.transform.position = enemy.transform.position;
                // Parenting makes the shield follow the enemy. It also means the shield is
                // destroyed along with that enemy.
                shield.transform.parent = enemy.transform;
                shield.SetActive(true);
            }
            
            Player.SpaceShip.Instance.Jammed = true;
            WaveAnim.SetActive(true);
        }

        private void StopJammer()
        {
            // The pool is null if Start never ran before StopJammer, for example through
            // OnDestroy.
            if (_shieldPool != null)
            {
                for (int i = 0; i < _shieldPool.Length; ++i)
                {
                    var shield = _shieldPool[i];
                    // A shield destroyed with its enemy compares equal to null, so it is replaced
                    // here to keep the pool at 15.
                    if (shield == null)
                    {
                        _shieldPool[i] = Instantiate(ShieldPrefab);
                        shield = _shieldPool[i];
                    }
                    shield.transform.parent = transform;
                    shield.SetActive(false);
                }
            }
            Player.SpaceShip.Instance.Jammed = false;
            WaveAnim.SetActive(false);

            // This check keeps StopJammer usable when no Animator is set, for example when called
            // from OnDestroy.
            if (Animator != null)
            {
                Animator.SetTrigger("StopJammer");
            }
        }

        private void OnDestroy()
        {
            StopJammer();
        }
    }
}
