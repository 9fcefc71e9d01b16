/*
 * Deactivates its game object at start unless the game is in debug mode.
 */
namespace DebugMode
{
    using UnityEngine;

    public class DebugOnly : MonoBehaviour
    {
        void Start()
        {
            gameObject.SetActive(Init.GameMode.IsDebugMode);
        }
    }
}
