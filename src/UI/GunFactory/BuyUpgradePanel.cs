/*
 * Fills the panel for buying the next level of an upgrade with the level, a cost tinted and iconed
 * by currency, the research time and a buy button. A null cost means there is no further level, so
 * the panel switches to a maxed view with blank fields and no button.
 */
using System;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class BuyUpgradePanel : MonoBehaviour {
		public Text UpgradeLevel;
		public Text UpgradeCost;
		public Text UpgradeTime;

		public Image MetalIcon;
		public Image GemsIcon;

		public GameObject BuyButton;

		public void Reinit(int level, Price cost, int timeInSeconds) {
			if(cost == null) {
				ShowMaxedUpgrade();
			} else {
				ShowUpgrade(level, cost, timeInSeconds);
			}
		}

		private void ShowUpgrade(int level, Price cost, int timeInSeconds) {
			// The level shown is the one being bought, so a current level of 2 reads "LEVEL 3".
			UpgradeLevel.text = string.Format("LEVEL {0}", level + 1);
			UpgradeCost.text = string.Format("{0}", cost.Value);
			SetTextColor(cost.Currency);
			ShowCurrencyIcon(cost.Currency);
			ShowTime(timeInSeconds);
			// Level 0 means nothing is owned yet, hence BUY rather than UPGRADE.
			BuyButton.GetComponentInChildren<Text>().text = level == 0 ? "BUY" : "UPGRADE";
			BuyButton.SetActive(true);
		}

		private void SetTextColor(Price.Type currency) {
			switch(currency) {
				case Price.Type.Metal:
					UpgradeCost.color = YamgunColors.Instance.Metal;
					break;
				case Price.Type.Gems:
					UpgradeCost.color = YamgunColors.Instance.Gems;
					break;
				default:
					// Only Metal and Gems are handled; any other currency value throws.
					throw new ArgumentOutOfRangeException();
			}
		}

		private void ShowCurrencyIcon(Price.Type currency) {
			switch(currency) {
				case Price.Type.Metal:
					MetalIcon.gameObject.SetActive(true);
					GemsIcon.gameObject.SetActive(false);
					break;
				case Price.Type.Gems:
					MetalIcon.gameObject.SetActive(false);
					GemsIcon.gameObject.SetActive(true);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void ShowTime(int timeInSeconds) {
			var time = new TimeHelper(timeInSeconds);
			UpgradeTime.text = string.Format("Research time:\n{0}", time);
		}

		private void ShowMaxedUpgrade() {
			UpgradeLevel.text = "LEVEL MAX";
			UpgradeCost.text = string.Empty;
			UpgradeTime.text = string.Empty;
			MetalIcon.gameObject.SetActive(false);
			GemsIcon.gameObject.SetActive(false);
			BuyButton.gameObject.SetActive(false);
		}
	}
}
