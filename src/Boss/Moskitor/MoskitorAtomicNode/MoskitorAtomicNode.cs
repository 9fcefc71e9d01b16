/*
 * Moskitor weapon that stops the boss, triggers the firing animation after 0.5 seconds and, 2
 * seconds later, gives the boss a new vertical speed and reports that it is done. Interrupt
 * cancels whatever step is pending.
 */
using UnityEngine;

namespace Boss.Moskitor.MoskitorAtomicNode
{
    public class MoskitorAtomicNode : ABossWeapon
    {
        public GameObject BulletPrefab;
        public Transform Muzzle;
        public Transform BulletStart;

        private Moskitor _parent;

        protected new void Start()
        {
            base.Start();
            _parent = GetComponentInParent<Moskitor>();
        }

        public override void Use(System.Action after)
        {
            _parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Invoke("FireAtomicNode", 0.5f);
        }

        /// <summary>
        /// Cancelling pending invokes also skips Fired, so the boss is not told the weapon
        /// finished.
        /// </summary>
        public override void Interrupt()
        {
            CancelInvoke();
        }

        private void FireAtomicNode()
        {
            Animator.SetTrigger("FireAtomicNode");
            Invoke("Fired", 2f);
        }
        private void CreateAtomicBullet()
        {
            var atomicBullet = Instantiate(BulletPrefab);
            // A negative x scale mirrors the bullet.
            atomicBullet.transform.localScale = new Vector3(-1, 1, 1);
            atomicBullet.transform.position = BulletStart.position;
        }

        private void Fired()
        {
            _parent.ChangeVerticalSpeedWhileFiring();
            _parent.OnWeaponFinishedFiring();
        }
    }
}
