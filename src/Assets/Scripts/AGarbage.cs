using System.Collections.Generic;
using Base;
using Enemies;
using UnityEngine;

namespace Scraps
{
    /// <summary>
    /// Scrap flying in the level. While the base vacuums, the pull of RotatingGravity draws it in.
    /// A blast blows it up into a projectile that damages the enemies it hits.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class AGarbage : MonoBehaviour
    {
        public delegate void AllGarbageCollectedEvent();

        /// <summary>
        /// Raised when the last scrap in play is gone.
        /// </summary>
        public static event AllGarbageCollectedEvent OnAllGarbageCollected;

        public static readonly LinkedList<AGarbage> AllGarbages = new LinkedList<AGarbage>();

        public static int NbAmmoInstances
        {
            get { return AllGarbages.Count; }
        }

        [Tooltip("Speed given to the scrap when a blast blows it up")]
        public float BlowUpSpeed = 10f;

        private Rigidbody2D _rigidbody;
        private float _noVacuumUntil;
        private float _hitPoints;

        protected void Start()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        protected void OnEnable()
        {
            AllGarbages.AddLast(this);
        }

        protected void OnDisable()
        {
            if (AllGarbages.Remove(this) && AllGarbages.Count == 0 && OnAllGarbageCollected != null)
            {
                OnAllGarbageCollected();
            }
        }

        protected void FixedUpdate()
        {
            var gravity = RotatingGravity.Instance;
            if (gravity == null || Time.time < _noVacuumUntil || gravity.VaccumForce.x >= 0f)
            {
                return;
            }
            _rigidbody.AddForce(gravity.VaccumForce);
        }

        public void NoVaccumForSeconds(float seconds)
        {
            _noVacuumUntil = Time.time + seconds;
        }

        /// <summary>
        /// Throws the scrap in a random direction between the two angles, in degrees from the x
        /// axis, carrying hitPoints of damage.
        /// </summary>
        public void BlowUp(float leftAngle, float rightAngle, float hitPoints)
        {
            var angle = Random.Range(leftAngle, rightAngle) * Mathf.Deg2Rad;
            GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * BlowUpSpeed;
            _hitPoints = hitPoints;
        }

        /// <summary>
        /// A blown-up scrap hurts the enemy it meets and loses the damage it dealt.
        /// </summary>
        protected void OnTriggerEnter2D(Collider2D other)
        {
            if (_hitPoints <= 0f || other.tag != "enemy")
            {
                return;
            }
            var enemy = other.GetComponent<TakeHits>();
            if (enemy != null)
            {
                _hitPoints -= enemy.Touched(_hitPoints);
            }
        }
    }
}
