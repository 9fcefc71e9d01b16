/*
 * Routes acceleration reads to an assigned Mock input when present and to the device accelerometer
 * otherwise, and publishes itself as the static Instance on Awake.
 */
using UnityEngine;

namespace Assets.Common
{
    public class InputWrapper : AInput
    {
        public static InputWrapper Instance;
        public AInput Mock;

        void Awake()
        {
            Instance = this;
        }

        public override Vector3 Acceleration
        {
            get
            {
               return Mock != null ? Mock.Acceleration : UnityEngine.Input.acceleration;
            }
            set
            {
                if (Mock != null) Mock.Acceleration = value;
            }
        }
    }
}
