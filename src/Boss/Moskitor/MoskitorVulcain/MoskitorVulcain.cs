/*
 * Fires a stream of bullets while the parent keeps drifting at a reduced speed. Use saves the
 * parent's velocity, scales it by FractionOfPreviousSpeed, fires repeatedly starting at 0.4 s, and
 * schedules StopVulcain after Duration. StopVulcain cancels both timers, restores the saved
 * velocity and notifies the parent. Interrupt goes through the same method.
 */
namespace Boss.Moskitor.MoskitorVulcain
{
    using UnityEngine;
    using Enemies;

    public class MoskitorVulcain : ABossWeapon
    {
        public GameObject BulletPrefab;
        public Transform Muzzle;
        private Moskitor _parent;
        public float BulletsPerSecond;
        public float Duration;
        public float FractionOfPreviousSpeed;
        /// <summary>
        /// This is set in Use and restored in StopVulcain, so StopVulcain must not run before Use.
        /// </summary>
        private Vector2 _previousSpeed;

        protected void Start()
        {
            base.Start();
            _parent = GetComponentInParent<Moskitor>();
        }

        public override void Use(System.Action after)
        {
            _previousSpeed = _parent.GetComponent<Rigidbody2D>().velocity;
            _parent.GetComponent<Rigidbody2D>().velocity = _previousSpeed * FractionOfPreviousSpeed;
            Animator.SetTrigger("FireVulcain");
            // The spacing between shots is 1/BulletsPerSecond. For example, 5 bullets per second
            // gives one shot every 0.2 s after the first one at 0.4 s.
            InvokeRepeating("FireVulcain", 0.4f, 1.0f / BulletsPerSecond);
            Invoke("StopVulcain", Duration);
        }

        public override void Interrupt()
        {
            StopVulcain();
        }

        private void FireVulcain()
        {
            GameObject bullet = Instantiate(BulletPrefab);
            bullet.transform.localScale = new Vector3(-1, 1, 1);
            bullet.transform.position = Muzzle.position;
        }

        private void StopVulcain()
        {
            CancelInvoke();
            Animator.SetTrigger("StopVulcain");
            _parent.GetComponent<Rigidbody2D>().velocity = _previousSpeed;
            _parent.OnWeaponFinishedFiring();
        }

    }
}
