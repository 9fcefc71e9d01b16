/*
 * Second BigBecky boss block, kept unhittable (collider off) until OnBlock1Destroyed refills the
 * boss gauge with its hit points and enables the collider. Each hit then updates the gauge. On
 * death it spawns the optional Garbage prop, cancels pending spawns and removes the parent object.
 */
using UnityEngine;

namespace Enemies.BigBecky {
    public class BigBeckyBlock2 : BigBecky {
        public GameObject Garbage;

        protected override void Awake() {
            base.Awake();

            GetComponent<Collider2D>().enabled = false;
        }

        public void OnBlock1Destroyed() {
            UI.InGame.BossGaugeUpdater.InitFull(HitPoints);
            GetComponent<Collider2D>().enabled = true;
        }

        protected override void _doTouched() {
            base._doTouched();
            UI.InGame.BossGaugeUpdater.SetValue(HitPoints);
        }

        protected override void _doDie() {
            base._doDie();
            if (Garbage != null)
            {
                // creation du décors
                GameObject go = Instantiate(Garbage);
                go.transform.position = transform.position;
                go.SetActive(true);
            }
            
            YAMGEnemiesSpawn.Instance.CancelAndKillSpawns();
            // Destroys the parent object after 4 seconds, which takes the whole hierarchy holding
            // this block, not only this block.
            Destroy(transform.parent.gameObject, 4);
        }
    }
}
