/*
 * Shakes the camera from a stress value between 0 and 1 that AddStress raises and Update lowers
 * over time. Each frame while stress is above zero, Perlin noise offsets the position and rolls
 * the rotation around the pose captured in Start, scaled by the square of the stress. At zero the
 * pose is restored. ConstantStress sets a floor at which the decay stops.
 */
namespace Common
{
    using JetBrains.Annotations;
    using UnityEngine;

    public class ScreenShake : MonoBehaviour
    {
        public float MaxOffset = 0.8f;
        public float MaxAngle = 6f;
        public float MaxDuration = 1f;
        public float ShakeSpeed = 20f;
        
        private float _minShakeAmount = 0f;
        private float _shakeAmount;
        private Vector3 _camDefaultPosition;
        private Quaternion _camDefaultRotation;

        public static ScreenShake Instance { get; private set; }

        [UsedImplicitly]
        void Start()
        {
            Instance = this;
            _camDefaultPosition = transform.position;
            _camDefaultRotation = transform.rotation;
        }

        [UsedImplicitly]
        void Update()
        {
            if (_shakeAmount > 0)
            {
                ApplyTranslationalShake();
                ApplyRotationalShake();

                // A decay of deltaTime / MaxDuration per frame empties full stress in MaxDuration
                // seconds.
                _shakeAmount -= Time.deltaTime / MaxDuration;
                if (_shakeAmount < _minShakeAmount)
                {
                    _shakeAmount = _minShakeAmount;
                }
            }
            else
            {
                // While idle, this writes the pose captured in Start every frame, which overrides
                // any other movement of this transform.
                transform.position = _camDefaultPosition;
                transform.rotation = _camDefaultRotation;
                _shakeAmount = 0f;
            }
        }

        private void ApplyTranslationalShake()
        {
            var x = Mathf.PerlinNoise(ShakeSpeed * Time.time, 0) * 2 - 1;
            var y = Mathf.PerlinNoise(0, ShakeSpeed * Time.time) * 2 - 1;

            // Squaring softens small stress: at 0.5 the peak offset is 0.25 * 0.8 = 0.2 units, and
            // the roll below peaks at 0.25 * 6 = 1.5 degrees.
            float resultingX = MaxOffset * _shakeAmount * _shakeAmount * x;
            float resultingY = MaxOffset * _shakeAmount * _shakeAmount * y;

            var newPosition = new Vector3(resultingX, resultingY, 0f);
            transform.position = _camDefaultPosition + newPosition;
        }

        private void ApplyRotationalShake()
        {
            // The shift of 42 samples another stretch of the noise, so the roll does not track the
            // x offset.
            var shakeNoise = Mathf.PerlinNoise(42 + ShakeSpeed * Time.time, 0) * 2 - 1;

            var shakeEuler = MaxAngle * _shakeAmount * _shakeAmount * shakeNoise;
            var newRotation = Quaternion.Euler(0f, 0f, shakeEuler);
            transform.rotation = _camDefaultRotation * newRotation;
        }

        /// <summary>
        /// The floor stays until ConstantStress is called again with a lower value; 0 lets the
        /// shake die out.
        /// </summary>
        public void ConstantStress(float stress)
        {
            AddStress(stress);
            _minShakeAmount = stress;
        }

        public void AddStress(float stress)
        {
            _shakeAmount += stress;
            _shakeAmount = Mathf.Clamp01(_shakeAmount);
        }
    }
}
