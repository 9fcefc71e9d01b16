/*
 * Use stores the completion callback and starts a coroutine that opens the blast, waits WarmupTime
 * and then triggers the hit animation. DamageWall shakes the screen, damages the base by
 * DamageOnHit and spawns the blast effect. EndBlast invokes the stored callback, so it depends on
 * Use having set it first. Interrupt aborts the animation and stops the coroutine.
 */
namespace Boss.Shell.Blast
{
    using UnityEngine;
    using System;
    using System.Collections;

    public class BossBlast : ABossWeapon
    {
        public float DamageOnHit;
        public float WarmupTime;
        private SpriteRenderer _renderer;
        public Transform Muzzle;
        public GameObject BlastPrefab;
        /// <summary>
        /// This is set by each Use and called by EndBlast.
        /// </summary>
        private Action _after;

        private void Start()
        {
            base.Start();
            _renderer = GetComponent<SpriteRenderer>();
        }

        override public void Use(Action after)
        {
            _after = after;
            StartCoroutine("Blast");
        }

        private IEnumerator Blast()
        {
            Animator.SetTrigger("OpenBlast");
            yield return new WaitForSeconds(WarmupTime);
            Animator.SetTrigger("Hit");
 
        }
        private void DamageWall()
        {
            Common.ScreenShake.Instance.AddStress(0.75f);
            Base.MainBase.Instance.BaseHit(DamageOnHit);
			Instantiate(BlastPrefab);
		}

        private void EndBlast()
        {
            _after();
        }

        public override void Interrupt()
        {
            Animator.SetTrigger("Abort");
            StopAllCoroutines();
        }

        public float Height()
        {
            // Extents are half the bounds, so this is half the sprite's height.
            return _renderer.bounds.extents.y;
        }
    }
}
