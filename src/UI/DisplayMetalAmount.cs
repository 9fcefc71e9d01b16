/*
 * Keeps two labels showing the player's available metal and the metal storage cap. They refresh
 * whenever metal changes or the metal storage upgrade changes level. Subscriptions to story events
 * wait until the story is loaded, and handlers are detached on destroy.
 */
using System;
using Init.Story;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI {
	public class DisplayMetalAmount : MonoBehaviour {
		public Text AvailableMetalText;
		public Text MaxMetalText;

		private void Start() {
			// Init needs loaded story data, so while loading is still pending it runs from the
			// StoryLoaded event instead.
			if(Story.Instance.IsStoryLoaded) {
				Init();
			} else {
				Story.StoryLoaded += Init;
			}
		}

		private void Init() {
			InMenuStory.Instance.UpgradeUpdated += OnUpgradeLevelChanged;
			Story.Instance.MetalUpdated += OnMetalUpdated;
			OnMetalUpdated();
		}

		private void OnUpgradeLevelChanged(Player.Upgrade upgrade) {
			if(upgrade != Player.Upgrade.MetalStorage) {
				return;
			}
			Refresh();
		}

		private void OnMetalUpdated() {
			Refresh();
		}

		private void Refresh() {
			var upgradesInfo = new Player.Upgrades(Story.Instance.StoryJson(), Story.Instance.Progression);
			AvailableMetalText.text = String.Format("{0}/", Story.Instance.MetalAvailable);
			MaxMetalText.text = String.Format("{0}", upgradesInfo.CurrentValue(Player.Upgrade.MetalStorage));
		}

		private void OnDestroy() {
			Story.StoryLoaded -= Init;
			if(Story.Instance != null) {
				Story.Instance.MetalUpdated -= OnMetalUpdated;
			}
			if(InMenuStory.Instance != null) {
				InMenuStory.Instance.UpgradeUpdated -= OnUpgradeLevelChanged;
			}
		}
	}
}
