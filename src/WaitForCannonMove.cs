/*
 * Every two seconds, after a one-second delay, sends StepOutVerified if the ship has moved since
 * the last check.
 */
using Player;
using UnityEngine;

public class WaitForCannonMove : MonoBehaviour {

    private Vector3 _lastPlayerPosition;

    void Start()
    {
        _lastPlayerPosition = SpaceShip.Instance.transform.position;
        InvokeRepeating("DoCheckForMove", 1, 2);
    }

    void DoCheckForMove()
    {
        if (_lastPlayerPosition != SpaceShip.Instance.transform.position)
        {
            SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
        }
        // The position is refreshed at each check, so only movement within the last interval
        // counts.
        _lastPlayerPosition = SpaceShip.Instance.transform.position;
    }
}
