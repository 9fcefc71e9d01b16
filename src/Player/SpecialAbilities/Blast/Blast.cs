/*
 * Blast special ability: named steps switch CanInterruptBG off while it charges, spawn the blast
 * object with the upgraded damage, then switch it back on and retract the ability.
 */
using UnityEngine;

namespace Player.SpecialAbilities.Blast
{
    public class Blast : ASpecialAbility
    {
        public GameObject BlastPrefab;
        protected override string DeployTrigger { get { return "TriggerBlast"; } }

        public override bool PlayerCanMove()
        {
            // Ties movement to CanInterruptBG, so the ship cannot move between the loading and
            // launch steps.
            return SpaceShip.Instance.CanInterruptBG;
        }

        private void BlastIsLoading()
        {
            SpaceShip.Instance.CanInterruptBG = false;
        }

        private void BlastIsLive()
        {
            AudioController.Play("blast");
            --Rounds;
            NotifyWeaponFired();
            
            GameObject blast = Instantiate(BlastPrefab);
            
            BlastAction ba = blast.GetComponent<BlastAction>();
            // Set right after Instantiate. BlastAction reads it in Start, which Unity runs later,
            // so the value is ready in time.
            ba.HitPointsPerGarbage = _hitPointsPerGarbageOnBlast;

        }

        private void BlastLaunched()
        {
            SpaceShip.Instance.CanInterruptBG = true;
            SpaceShip.Instance.RetractSpecialAbility();
        }

        public override SpecialAbilities SpecialAbilityType
        {
            get { return SpecialAbilities.BLAST; }
        }

        private float _hitPointsPerGarbageOnBlast;

        protected override void _doLoadUpgrades()
        {
            // Picks the power entry for the current upgrade level. Level 2 uses the third value in
            // the "power" array.
            _hitPointsPerGarbageOnBlast = (float) Json["power"].Array[(int) Progression.Number].Number;
        }
    }
}
