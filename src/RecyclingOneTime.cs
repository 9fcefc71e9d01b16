/*
 * On start, hides the Base object and tells the ship there is no reload zone.
 */
using UnityEngine;

public class RecyclingOneTime : MonoBehaviour {

    public GameObject Base;
    // Use this for initialization
	void Start ()
	{
	    Base.SetActive(false);
        SpaceShip.Instance.NoReloadZone();
	}
}
