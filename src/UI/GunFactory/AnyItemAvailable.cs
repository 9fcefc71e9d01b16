/*
 * Shows one notification icon that summarises all upgrades, re-evaluated when any upgrade changes
 * or metal changes.
 */
using Init.Story;
using UnityEngine;

namespace UI.GunFactory {
	public class AnyItemAvailable : MonoBehaviour {
		public UiUpgrades UiUpgradesHandler;

		private NotificationIcon _notificationIcon;

		private void Start() {
			_notificationIcon = GetComponentInChildren<NotificationIcon>();
			_notificationIcon.Hide();
			UiUpgradesHandler.UpgradeUpdated += (nameId, status, researchTeamAvailable) => EnableNotificationIfNeeded();
			Story.Instance.MetalUpdated += EnableNotificationIfNeeded;
		}

		public void EnableNotificationIfNeeded() {
			// A finished upgrade waiting for validation takes priority. Otherwise the icon appears
			// only if some upgrade is affordable and a research team is free, else it is hidden.
			if(UiUpgradesHandler.AnyUpgradeCompleted()) {
				_notificationIcon.Set(UpgradeStatus.State.ReadyForValidation);
			} else if(UiUpgradesHandler.AnyUpgradeAffordable() && UiUpgradesHandler.ResearchTeamAvailable()) {
				_notificationIcon.Set(UpgradeStatus.State.ReadyForNext);
			} else {
				_notificationIcon.Hide();
			}
		}

		private void OnDestroy() {
			if(Story.Instance != null) {
				Story.Instance.MetalUpdated -= EnableNotificationIfNeeded;
			}
		}
	}
}
