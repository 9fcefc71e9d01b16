/*
 * Spawns the FlashExplode prefab when this object is destroyed, except when the destruction comes
 * from quitting the application, which sets _quitting first.
 */
using UnityEngine;

namespace Boss.Moskitor.MoskitorAtomicNode
{
    public class TriggerExplode : MonoBehaviour
    {
        public GameObject FlashExplode;

        private bool _quitting;

        private void OnApplicationQuit()
        {
            _quitting = true;
        }


        private void OnDestroy ()
        {
            if (!_quitting)
            {
                Instantiate(FlashExplode);
            }
        }
    }
}
