/*
 * Waits for every WaitForMe found at start to signal ready, then loads chapter0 if the
 * TUTO_FIRST_TIME preference is absent, or the menu otherwise.
 */
using UnityEngine;
using Common;
using UI;

public class GameLoader : MonoBehaviour
{
	void Start()
	{
		WaitForMe[] needWaiting = FindObjectsOfType<WaitForMe>();
		int waiting = needWaiting.Length;

		foreach(WaitForMe loading in needWaiting)
		{
			loading.IAmReady += () => {

				waiting--;

				if(waiting > 0)
				{
					return;
				}

				if(!PlayerPrefs.HasKey("TUTO_FIRST_TIME"))
				{
					Navigation.Instance.LoadLevel("chapter0");
				}
				else
				{
					Navigation.Instance.LoadMenu();
				}
			};
		}
	}
}
