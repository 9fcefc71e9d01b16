/*
 * Spider enemy whose death either releases its hidden babies or, after a laser hit on its
 * DestroyTrigger child, ends in a critical explosion that counts as a perfect kill. The critical
 * path swaps the prepared explosion, sets the flag and deals more than full damage. The death
 * handler then picks the outcome from that flag.
 */
namespace Enemies.SpiderMama
{
    using UnityEngine;

    public class SpiderMama : ExplodingPiecesEnemy
    {
        public GameObject[] Babies;
        public float BabiesMaxRadius;
        public Transform BabiesCenter;
        public GameObject CriticalExplosion;
        
        private bool _criticalHit;

        protected override void Awake() {
            base.Awake();
            GetComponentInChildren<DestroyTrigger>().OnCriticalHit += CriticalHit;
            foreach (var baby in Babies) {
                baby.SetActive(false);
            }
        }

        protected override void _doDie() {
            base._doDie();
            if (!_criticalHit) {
                SpawnBabies();
            } else {
                Init.Story.Stats.Instance.AddSpiderMamaPerfectKill();
            }
        }

        void CriticalHit() {
            // replace the final explosion
            PreInstanciatedExplosion = Instantiate(CriticalExplosion);
            ScaleAndRotateExplosion = false;

            // Set before Touched, because Touched calls _doDie right away and _doDie reads this
            // flag.
            _criticalHit = true;
            // Full hit points are HitPointsFactor times MoskitoHitPoints; with a factor of 10 this
            // deals 11, which kills from any remaining amount.
            Touched((int)(TakeHits.MoskitoHitPoints*HitPointsFactor)+1);
        }

        public void SpawnBabies() {
            foreach (var baby in Babies) {
                // Moved to the mama's parent so the babies leave her hierarchy.
                baby.transform.parent = transform.parent;
                var script = baby.GetComponent<SpiderBaby>();
                script.CenterPosition = BabiesCenter.position;
                script.Radius = BabiesMaxRadius;
                baby.SetActive(true);
                baby.transform.parent = transform.parent;
            }
        }

        void OnDrawGizmos() {
            Gizmos.DrawWireSphere(BabiesCenter.position, BabiesMaxRadius);
        }

        private void OnDestroy()
        {
            
            var trigger = GetComponentInChildren<DestroyTrigger>();
            if (trigger != null)
            {
                trigger.OnCriticalHit -= CriticalHit;
            }
        }
    }
}
