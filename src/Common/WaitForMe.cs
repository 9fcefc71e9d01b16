/*
 * Raises IAmReady on the first call to Ready only; later calls do nothing, so subscribers added
 * after that first call are never notified.
 */
namespace Common
{
    using UnityEngine;
    
    public class WaitForMe : MonoBehaviour
    {
        private bool _once = false;

        public delegate void IAmReadyEvent();
        public event IAmReadyEvent IAmReady;
        
        public void Ready()
        {
            if (_once)
            {
                return;
            }
            
            _once = true;
            if (IAmReady != null)
            {
                IAmReady();
            }
        }
    }
}
