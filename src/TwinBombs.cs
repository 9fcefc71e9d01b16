/*
 * Coordinates two Twin objects that share one shield. The upper twin holds it at start; a twin
 * requesting it takes it from the other and receives it after TimeToGetShield seconds. When either
 * twin dies the shield is destroyed, and once both are gone this component removes itself.
 */
using UnityEngine;
using System.Collections;

public class TwinBombs : MonoBehaviour
{
	public GameObject SharedShield;
	public Twin UpTwin;
	public Twin DownTwin;
	public float TimeToGetShield;

	void Start()
	{
		UpTwin.UpTwin = true;
		DownTwin.UpTwin = false;

		// The upper twin starts with the shield
		UpTwin.ObtainShield(SharedShield);
	}

	void GetShield(Twin requestingTwin)
	{
		StartCoroutine("DoGiveShield", requestingTwin);
	}

	IEnumerator DoGiveShield(Twin requestingTwin)
	{
		if(UpTwin == null || DownTwin == null)
		{
			yield break;
		}

		// Take the shield away from the other twin
		if(requestingTwin != UpTwin)
		{
			UpTwin.LoseShield();
		}

		if(requestingTwin != DownTwin)
		{
			DownTwin.LoseShield();
		}

		yield return new WaitForSeconds(TimeToGetShield);

		// Checked again after the wait, since a twin may have died in the meantime.
		if(UpTwin == null || DownTwin == null)
		{
			yield break;
		}

		requestingTwin.ObtainShield(SharedShield);
	}

	void TwinDied(Twin deadTwin)
	{
		if(deadTwin == UpTwin)
		{
			UpTwin = null;
		}

		if(deadTwin == DownTwin)
		{
			DownTwin = null;
		}

		// The shield does not survive a twin
		if(SharedShield != null)
		{
			Destroy(SharedShield);
			SharedShield = null;
		}

		if(UpTwin == null && DownTwin == null)
		{
			Destroy(this);
		}
	}
}
