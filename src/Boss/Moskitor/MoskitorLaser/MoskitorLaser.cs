/*
 * Runs a boss laser attack: Use stops the parent's movement and starts a coroutine that plays a
 * warm-up animation, shows the beam and then deals damage in fixed ticks until LaserDuration is
 * used up. Each tick hurts the base when the player ship is outside the beam's vertical band, and
 * briefly locks the ship when it is inside. Interrupt stops the coroutine and hides the beam. A
 * normal finish tells the parent to change its vertical speed and that firing has ended.
 */
namespace Boss.Moskitor.MoskitorLaser
{
    using System.Collections;
    using UnityEngine;

    public class MoskitorLaser : ABossWeapon
    {
        public SpriteRenderer LaserFire;
        public GameObject LaserHitPrefab;
        private Moskitor _parent;
        public float DamagePerSecond;
        public float LaserDuration;
        public float DamageInterval;

        protected void Start()
        {
            base.Start();
            _parent = GetComponentInParent<Moskitor>();
            LaserFire.gameObject.SetActive(false);
        }
        public override void Use(System.Action after)
        {
            _parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            StartCoroutine(FireLaser());
        }
        public override void Interrupt()
        {
            StopAllCoroutines();
            LaserFire.gameObject.SetActive(false);
        }
        private IEnumerator FireLaser()
        {
            Animator.SetTrigger("StartLaser");
            yield return new WaitForSeconds(1.2f);
            LaserFire.gameObject.SetActive(true);
            // The beam is drawn one sorting order below the player ship's sprite.
            LaserFire.sortingOrder = Player.SpaceShip.Instance.Sprite.GetComponent<SpriteRenderer>().sortingOrder - 1;
            // The number of ticks is rounded up. For example, LaserDuration 2 and DamageInterval
            // 0.3 give ceil(6.67) = 7 ticks, so the beam stays on for about 2.1 s.
            float intervals = Mathf.Ceil(LaserDuration / DamageInterval);
            for(int i = 0; i < intervals; i++)
            {
                // If the ship is more than 1.2 units away vertically, the tick counts as a miss
                // and the base takes the damage instead.
                if (Mathf.Abs(Player.SpaceShip.Instance.transform.position.y - this.transform.position.y) > 1.2f)
                {
                    //Adjacent lane = missed
                    Base.MainBase.Instance.BaseHit(DamagePerSecond * DamageInterval);
                    // The hit effect appears at the base's x position, on the laser's row.
                    Instantiate(LaserHitPrefab, new Vector3(Base.MainBase.Instance.transform.position.x, this.transform.position.y, 0), Quaternion.identity);
                }
                else
                {
                    // Each tick in the band locks the ship for 0.05 s, so the lock lasts as long
                    // as the ship stays in the beam.
                    Player.SpaceShip.Instance.Lock(0.05f);
                    Instantiate(LaserHitPrefab, new Vector3(Player.SpaceShip.Instance.Muzzle.transform.position.x, this.transform.position.y, 0), Quaternion.identity);
                }
                yield return new WaitForSeconds( DamageInterval);
            }
            LaserFire.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            Animator.SetTrigger("StopLaser");
            // This runs only on a normal finish, because Interrupt stops the coroutine before it
            // gets here.
            _parent.ChangeVerticalSpeedWhileFiring();
            _parent.OnWeaponFinishedFiring();
        }
    }
}
