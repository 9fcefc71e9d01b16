/*
 * Fires one bullet from a stopped parent. Use zeroes the parent's velocity and schedules
 * FireSuperShot 0.2 s later. That method spawns a mirrored bullet at the muzzle and plays the
 * animation, and 0.2 s after that, Fired reports completion to the parent. Interrupt cancels
 * whichever step is still pending, which also skips the completion report.
 */
namespace Boss.Moskitor.MoskitorSuperShot
{
    using UnityEngine;

    public class MoskitorSuperShot : ABossWeapon
    {
        public GameObject BulletPrefab;
        public Transform Muzzle;
        private Moskitor _parent;

        protected void Start()
        {
            base.Start();
			_parent = GetComponentInParent<Moskitor>();
        }

        public override void Use(System.Action after)
        {
            _parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Invoke("FireSuperShot", 0.2f);
        }

        public override void Interrupt()
        {
            CancelInvoke();
        }

        private void FireSuperShot()
        {
            GameObject bullet = Instantiate(BulletPrefab);
            // An x scale of -1 mirrors the bullet horizontally.
            bullet.transform.localScale = new Vector3(-1, 1, 1);
            bullet.transform.position = Muzzle.position;
            Animator.SetTrigger("FireSuperShot");
            Invoke("Fired", 0.2f);
        }

        private void Fired()
        {
            _parent.ChangeVerticalSpeedWhileFiring();
            _parent.OnWeaponFinishedFiring();
        }
    }
}
