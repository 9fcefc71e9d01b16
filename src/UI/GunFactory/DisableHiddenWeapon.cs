/*
 * Greys out a weapon button whose weapon, looked up by this object's name, is not unlocked: its
 * icon turns black and it stops responding.
 */
using Boomlagoon.JSON;
using Init.Story;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class DisableHiddenWeapon : MonoBehaviour {
		private void Awake() {
			// Subscribing before the check covers both a story that loads later and one already
			// loaded.
			Story.StoryLoaded += OnStoryLoaded;
			if(Story.Instance != null && Story.Instance.IsStoryLoaded) {
				OnStoryLoaded();
			}
		}

		private void OnStoryLoaded() {
			JSONObject weapon = Story.Instance.FindWeapon(name);

			if(Story.Instance.IsUnlocked(weapon)) {
				return;
			}

			var image = transform.GetChild(0).GetComponent<Image>();
			image.color = Color.black;
			GetComponent<Button>().interactable = false;
		}

		private void OnDestroy() {
			Story.StoryLoaded -= OnStoryLoaded;
		}
	}
}
