/*
 * Shows a full icon when debug mode is on. Click toggles the flag and vibrates the device, but the
 * icon's fill is set only in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu.DebugMode
{
	public class ShowDebugIcon : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			GetComponent<Image>().fillAmount = Init.GameMode.IsDebugMode ? 1 : 0;
		}

		public void Click()
		{
			Debug.Log("Switching story types");
			Init.GameMode.IsDebugMode = !Init.GameMode.IsDebugMode;
			Handheld.Vibrate();
		}
	}
}
