/*
 * Big gun that launches one AtomicBomb per use. When it goes live, it uses a round, spawns the
 * bomb just past the muzzle and clears the ship's CanInterruptBG flag. When the launch finishes,
 * the flag is set again and the gun retracts. Player movement follows that flag.
 */
namespace Player.BigGuns.AtomicNode {
    
    using UnityEngine;

    public class AtomicNode : ABigGun
    {
        public Transform Muzzle;
        public AtomicBomb BulletPrefab;

        public float ExplodeAfter;

        protected override string DeployTrigger => "TriggerAtomicNode";
        protected override string FiringBool => "FiringAtomicNode";
        
        private void AtomicNodeIsLive() {
            AudioController.Play("atomic_node");
            --Rounds;
            
            // Offsetting by the sprite's half-width puts the bomb's centre beyond the muzzle, so
            // the sprite starts at the barrel's end.
            var width = BulletPrefab.GetComponent<SpriteRenderer>().sprite.bounds.extents.x;
            var spawnPosition = new Vector3(Muzzle.position.x + width, Muzzle.position.y, Muzzle.position.z);
            
              
            Instantiate(BulletPrefab, spawnPosition, Muzzle.rotation);
            SpaceShip.Instance.CanInterruptBG = false;
            NotifyWeaponFired();
        }

        private void AtomicNodeLaunched() {
            SpaceShip.Instance.CanInterruptBG = true;

            SpaceShip.Instance.RetractBigGun();
        }
        
        public override bool PlayerCanMove() {
            
            return SpaceShip.Instance.CanInterruptBG;
        }
        
        public override BigGunType BigGun => BigGunType.ATOMIC_NODE;

        protected override void _doLoadUpgrades() {
            // The explosion strength at the current level is written onto the prefab's component,
            // so bombs spawned afterwards inherit it.
            BulletPrefab.GetComponent<TriggerExplosion>().DamageInBoomFactor = (float) Json["power"].Array[(int)Progression.Number].Number;
        }
    }
}
