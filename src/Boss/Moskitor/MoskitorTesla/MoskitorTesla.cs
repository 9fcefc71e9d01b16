/*
 * Use stops the parent, starts the animation, and schedules the strike at 0.5 s and the finish at
 * 1.0 s. The strike spawns an effect on the player ship, hits the base for a fixed 5, and locks
 * the ship for EffectDuration. StopTesla cancels any pending invokes. An early StopTesla, through
 * Interrupt, therefore also cancels a strike that has not fired yet, and StopTesla always reports
 * completion to the parent.
 */
namespace Boss.Moskitor.MoskitorTesla
{
    using UnityEngine;

    public class MoskitorTesla : ABossWeapon
    {
        public GameObject ElecEffect;
        private Moskitor _parent;
        public float EffectDuration;

        protected void Start()
        {
            base.Start();
            _parent = GetComponentInParent<Moskitor>();
        }
        public override void Use(System.Action after)
        {
            _parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Animator.SetTrigger("FireTesla");
            Invoke("FireTesla", 0.5f);
            Invoke("StopTesla", 1.0f);
        }
        public override void Interrupt()
        {
            StopTesla();
        }
        private void FireTesla()
        {
            GameObject elec = Instantiate(ElecEffect);
            elec.transform.position = Player.SpaceShip.Instance.transform.position;
            Base.MainBase.Instance.BaseHit(5f);
            Player.SpaceShip.Instance.Lock(EffectDuration);
            // The effect is destroyed after the same EffectDuration that the ship stays locked.
            Destroy(elec, EffectDuration);
        }
        private void StopTesla()
        {
            // This also cancels the pending FireTesla when the method runs early from Interrupt.
            CancelInvoke();
            _parent.ChangeVerticalSpeedWhileFiring();
            _parent.OnWeaponFinishedFiring();
        }
    }
}
