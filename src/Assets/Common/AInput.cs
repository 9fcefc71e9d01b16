/*
 * Abstract component giving interchangeable input sources a shared, settable acceleration.
 */
using UnityEngine;

namespace Assets.Common
{
    public abstract class AInput : MonoBehaviour
    {
        public abstract Vector3 Acceleration { get; set; }
    }
}
