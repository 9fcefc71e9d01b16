using System.Collections;
using UnityEngine;

namespace Player.SpecialAbilities.NapalmShot
{
    /// <summary>
    /// Sets its napalm cloud burning for CloudTime seconds; the ability's power is the cloud's
    /// damage.
    /// </summary>
    public class NapalmShot : ASpecialAbility
    {
        public GameObject NapalmPrefab;
        public float CloudTime;

        private NapalmCloud _napalm;
        private float _damage;

        public override SpecialAbilities SpecialAbilityType
        {
            get { return SpecialAbilities.NAPALM; }
        }

        protected override void Start()
        {
            base.Start();
            _napalm = Instantiate(NapalmPrefab).GetComponent<NapalmCloud>();
        }

        public override bool PlayerCanMove()
        {
            return true;
        }

        private void SpecialAbilityIsLive()
        {
            // A disabled component can still get this call, so only the equipped ability fires.
            if (!enabled)
                return;

            --Rounds;
            NotifyWeaponFired();
            StartCoroutine(Burn());
        }

        private IEnumerator Burn()
        {
            _napalm.Damage = _damage;
            _napalm.Activate();
            _napalm.GetComponent<Animator>().SetTrigger("LoadCloud");
            yield return new WaitForSeconds(CloudTime);
            _napalm.GetComponent<Animator>().SetTrigger("ResetCloud");
            _napalm.Deactivate();
            SpaceShip.Instance.RetractSpecialAbility();
        }

        protected override void _doLoadUpgrades()
        {
            _damage = (float) Json["power"].Array[(int) Progression.Number].Number;
        }
    }
}
