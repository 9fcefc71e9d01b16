/*
 * Sends StepOutVerified every second, starting after one second, once any bullet has been seen in
 * some frame.
 */
using Player.Cannon.Bullets;
using UnityEngine;

public class WaitForCannonFire : MonoBehaviour {

    private bool _bulletSeen = false;

    void Start()
    {
        InvokeRepeating("DoCheckFire", 1, 1);
    }

    void Update()
    {
		if (FindObjectsOfType<Bullet>().Length > 0)
        {
            _bulletSeen = true;
        }
    }

    void DoCheckFire()
    {
        if (_bulletSeen)
        {
            SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
        }
    }
}
