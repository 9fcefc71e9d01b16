/*
 * Start creates one napalm cloud from NapalmPrefab, puts it into boss behaviour and deactivates
 * it. Every Use reuses that same cloud. The coroutine opens the napalm and waits WarmupTime. It
 * then keeps a constant screen shake while the cloud is active for CloudTime, resets the cloud,
 * animation and shake, and invokes the stored callback. Interrupt does the same reset without
 * calling the callback.
 */
namespace Boss.Shell.Napalm
{
    using UnityEngine;
    using System;
    using System.Collections;

    public class BossNapalm : ABossWeapon
    {
        public float WarmupTime;
        public float CloudTime;
        private SpriteRenderer _renderer;
        public Transform Muzzle;
        public GameObject NapalmPrefab;
        /// <summary>
        /// This is set by each Use and invoked by EndNapalm.
        /// </summary>
        private Action _after;
        private Player.SpecialAbilities.NapalmShot.NapalmCloud _napalm;

        private void Start  ()
        {
            base.Start();
            _renderer = GetComponent<SpriteRenderer>();
            GameObject napalm = Instantiate(NapalmPrefab);
            _napalm = napalm.GetComponent<Player.SpecialAbilities.NapalmShot.NapalmCloud>();
            _napalm.EnableBossBehaviour();
            _napalm.Deactivate();
        }

        override public void Use(Action after)
        {
            _after = after; 
            StartCoroutine("Napalm");
        }

        private IEnumerator Napalm()
        {
            Animator.SetTrigger("OpenNapalm");
            yield return new WaitForSeconds(WarmupTime);
            // Constant stress stays until it is set back to 0. Both the normal end and Interrupt
            // reset it, otherwise the shake would outlast the attack.
            Common.ScreenShake.Instance.ConstantStress(0.8f);
            _napalm.Activate();
            _napalm.GetComponent<Animator>().SetTrigger("LoadCloud");
            yield return new WaitForSeconds(CloudTime);
            _napalm.GetComponent<Animator>().SetTrigger("ResetCloud");
            // The cloud is only deactivated, not destroyed, so the next Use can activate it again.
            _napalm.Deactivate();
            Animator.SetTrigger("Abort");
            Common.ScreenShake.Instance.ConstantStress(0.0f);
            EndNapalm();
        }

        private void EndNapalm()
        {
            _after();
        }

        public override void Interrupt()
        {
            Animator.SetTrigger("Abort");
            _napalm.GetComponent<Animator>().SetTrigger("ResetCloud");
            _napalm.Deactivate();
            StopAllCoroutines();
            Common.ScreenShake.Instance.ConstantStress(0.0f);
        }

        public float Height()
        {
            // Extents are half the bounds, so this is half the sprite's height.
            return _renderer.bounds.extents.y;
        }

    }
}
