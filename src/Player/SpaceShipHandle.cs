/*
 * Drives the ship's height from two inputs: touch or click screen positions from AutoInput, and an
 * analog vertical axis applied at a fixed speed. Both end in SpaceShip.MoveTo, which applies the
 * lock, jam, docking and bound rules.
 */
using System.Diagnostics.CodeAnalysis;
using Assets.Input;
using UnityEngine;

namespace Player
{
    public class SpaceShipHandle : MonoBehaviour
    {
        public SpaceShip Player;
        public float DisconnectThreshold;

        public static SpaceShipHandle Instance { get; private set; }

        private const float Speed = 10;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The handler is removed in OnDestroy. The null check there covers AutoInput being
            // destroyed first.
            AutoInput.Input.OnInputTouched += MoveToScreenPos;
        }

        private void OnDestroy()
        {
            if (AutoInput.Input != null)
                AutoInput.Input.OnInputTouched -= MoveToScreenPos;
        }


        private void Update()
        {
            if (AutoInput.Input.IsAxisYZero)
                return;

            float deplacementVertical = AutoInput.Input.AxisY;

            // The step is based on the handle's own y. An axis of 1 at 60 frames per second gives
            // 1 × (1/60) × 10 ≈ 0.167 world units per frame.
            MoveTo(transform.position.y + deplacementVertical * Time.deltaTime * Speed);
        }

        private void MoveToScreenPos(Vector3 screenPosition)
        {
            // Using the depth from the camera to the handle makes the point land on the handle's
            // plane, which matters for a perspective camera.
            float distance = Mathf.Abs(transform.position.z - Camera.main.transform.position.z);
            var mouseWorldCoordinate = Camera.main.ScreenToWorldPoint(
                new Vector3(screenPosition.x,
                            screenPosition.y,
                            distance));

            MoveTo(mouseWorldCoordinate.y);
        }

        private void MoveTo(float y)
        {
            Player.MoveTo(y);
        }


    }
}
