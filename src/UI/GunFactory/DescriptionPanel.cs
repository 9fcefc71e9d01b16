/*
 * Shows the details of one upgrade with either the purchase panel or the in-progress panel beneath
 * them. Child panels are found once in Awake, including inactive ones, because Reinit keeps one of
 * the two hidden.
 */
using Boomlagoon.JSON;
using GameFramework.Timers;
using Init.Story;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class DescriptionPanel : MonoBehaviour {
		public Text UpgradeName;
		public Text UpgradeDescription;
		public Image UpgradeIcon;

		private UpgradingPanel _upgradingPanel;
		private BuyUpgradePanel _buyUpgradePanel;
		private LevelPointIndicator _levelPointIndicator;

		private void Awake() {
			_upgradingPanel = GetComponentInChildren<UpgradingPanel>(true);
			_buyUpgradePanel = GetComponentInChildren<BuyUpgradePanel>(true);
			_levelPointIndicator = GetComponentInChildren<LevelPointIndicator>(true);
		}

		public void Reinit(UpgradeData upgrade, PersistantTimer timer) {
			ShowBaseInfo(upgrade.Name, upgrade.Description, upgrade.Level, upgrade.TotalLevels,upgrade.Icon);
			// Any state other than ReadyForNext counts as in progress, so an upgrade awaiting
			// validation also gets the timer panel.
			bool upgradeInProgress = upgrade.State != UpgradeStatus.State.ReadyForNext;
			_buyUpgradePanel.gameObject.SetActive(!upgradeInProgress);
			_upgradingPanel.gameObject.SetActive(upgradeInProgress);
			if(upgradeInProgress) {
				_upgradingPanel.Reinit(timer, upgrade.TotalTimeToNextLevel);
			} else {
				_buyUpgradePanel.Reinit(upgrade.Level, upgrade.Cost, upgrade.TotalTimeToNextLevel);
			}
		}

		private void ShowBaseInfo(string fullName, string description, int currentLevel, int totalLevel, Sprite icon) {
			UpgradeName.text = fullName.ToUpper();
			UpgradeDescription.text = description;
			UpgradeIcon.sprite = icon;
			// The level points are rebuilt on every call.
			_levelPointIndicator.Refresh(currentLevel, totalLevel);
		}
	}
}
