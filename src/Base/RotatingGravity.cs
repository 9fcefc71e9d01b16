/*
 * Works out each frame a horizontal vacuum force. When the ship is connected the force pulls
 * toward negative x. In rotation-reload mode it does so only while the device is tilted to
 * negative x past Threshold. The pull ramps from 1x to 2x during continuous vacuum, and the
 * vertical part stays at 9.81. The events fire only when the horizontal force changes, and locking
 * freezes the whole computation.
 */
using System;
using UnityEngine;

namespace Base
{
    public class RotatingGravity : MonoBehaviour
    {
        public event Action OnGravityVacuums = () => { };
        public event Action OnGravityNormal = () => { };

        private const float StrengthFactor = 25;

        public static RotatingGravity Instance { get; private set; }
        public float VacuumStrength { get; set; }
        public Vector2 VaccumForce { get; private set; }
        public float MaxVaccumY { get; private set; }
        public float Threshold;

        private bool _locked;
        private float _currentVaccumTime;
        private float _timeFactor = 1f;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            VaccumForce = Vector2.zero;
            MaxVaccumY = Camera.main.ViewportToWorldPoint(new Vector3(0, .2f)).y;
        }

        private void Update()
        {
            if (_locked) return;

            var previous = VaccumForce.x;

            // Default when connected: a full pull to the left.
            var vaccum = Player.SpaceShip.Instance.IsConnected ? -1f : 0f;
            if (Init.GameMode.UseRotationReload)
            {
                vaccum = Assets.Input.AutoInput.Input.Acceleration.x;
                // Tilts within Threshold count as no pull; beyond it only the sign is kept, and a
                // positive result is dropped just below.
                vaccum = Mathf.Abs(vaccum) < Threshold ? 0 : Mathf.Sign(vaccum);
            }
            if (vaccum > 0)
            {
                vaccum = 0f;
            }
            if (!Player.SpaceShip.Instance.IsConnected)
            {
                vaccum = 0f;
            }

            if (vaccum < 0f)
            {
                _currentVaccumTime += Time.deltaTime;
                // The factor follows the seconds of continuous vacuum clamped to 1 to 2: at 0.5 s
                // it is 1, at 1.5 s it is 1.5, and from 2 s on it is 2.
                _timeFactor = Mathf.Min(2f, _currentVaccumTime);
                _timeFactor = Mathf.Max(1f, _timeFactor);
            }
            else
            {
                _currentVaccumTime = 0f;
                _timeFactor = 1f;
            }

            // Example: VacuumStrength 0.4 and a factor of 1.5 give x = -1 * 0.4 * 1.5 * 25 = -15.
            VaccumForce = new Vector2(vaccum * VacuumStrength * _timeFactor * StrengthFactor, 9.81f);

            // While the factor ramps, x changes every frame, so OnGravityVacuums fires on each of
            // those frames.
            if (Math.Abs(VaccumForce.x - previous) < 0.001f) return; //no changes in gravity
            if (Math.Abs(vaccum) < 0.001f)
            {
                OnGravityNormal();
            }
            if (Math.Abs(vaccum) > 0.001f)
            {
                OnGravityVacuums();
            }
        }

        /// <summary>
        /// Zeroes both parts of the force, including the vertical one, and stops Update from
        /// recomputing it until UnlockRotation is called.
        /// </summary>
        public void ResetAndLockRotation()
        {
            VaccumForce = Vector2.zero;
            _locked = true;
            OnGravityNormal();
        }
        public void UnlockRotation()
        {
            _locked = false;
        }
    }
}
