/*
 * Raises IAmReady on the first Ready call only; later calls, and listeners added afterwards, hear
 * nothing.
 */
using UnityEngine;

public class WaitForMe : MonoBehaviour
{
    public delegate void IAmReadyEvent();

    public event IAmReadyEvent IAmReady;

    bool _once ;

    public void Ready()
    {
        if (_once) return;
        _once = true;
        if (IAmReady != null)
            IAmReady();
    }
}
