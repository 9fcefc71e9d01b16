using System;
using Assets.Common;
using UnityEngine;

namespace Assets.Input
{
    /// <summary>
    /// The game's input source: touches held on the screen, the vertical axis and the device's
    /// acceleration, read through the InputWrapper when the scene has one.
    /// </summary>
    public class AutoInput : MonoBehaviour
    {
        public static AutoInput Input { get; private set; }

        public event Action<Vector3> OnInputTouched = screenPosition => { };

        public float AxisY
        {
            get { return UnityEngine.Input.GetAxis("Vertical"); }
        }

        public bool IsAxisYZero
        {
            get { return Mathf.Approximately(AxisY, 0f); }
        }

        public Vector3 Acceleration
        {
            get { return InputWrapper.Instance != null ? InputWrapper.Instance.Acceleration : UnityEngine.Input.acceleration; }
        }

        private void Awake()
        {
            Input = this;
        }

        private void Update()
        {
            if (UnityEngine.Input.GetMouseButton(0))
            {
                OnInputTouched(UnityEngine.Input.mousePosition);
            }
        }
    }
}
