/*
 * Drives the notification icon of one upgrade entry from the upgrade's state, the player's money
 * and research team availability. Initialize must supply the upgrade and its data before money
 * events arrive. State arrives through EnableNotificationIfNeeded, and metal or gem changes
 * re-check whether the upgrade is affordable.
 */
using Init.Story;
using Player;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Upgrade = Player.Upgrade;

namespace UI.GunFactory {
	public class ItemAvailable : MonoBehaviour {
		private Player.Upgrade _upgrade;
		private Player.Upgrades _upgradesInfo;
		private NotificationIcon _notificationIcon;
		private UpgradeStatus.State _currentStatus;

		private void Awake() {
			_notificationIcon = GetComponentInChildren<NotificationIcon>();
			_notificationIcon.Hide();
		}

		private void Start() {
			Story.Instance.MetalUpdated += MoneyUpdated;
			Story.Instance.GemsUpdated += MoneyUpdated;
		}

		public void Initialize(Player.Upgrades upgradesinfo, Player.Upgrade upgrade) {
			_upgrade = upgrade;
			_upgradesInfo = upgradesinfo;
		}

		private void MoneyUpdated() {
			// Money matters only while the upgrade is waiting to be bought; in other states the
			// icon keeps what it shows.
			if(_currentStatus != UpgradeStatus.State.ReadyForNext) {
				return;
			}
			if(this.CanBeBought(_upgrade)) {
				_notificationIcon.Set(UpgradeStatus.State.ReadyForNext);
			} else {
				_notificationIcon.Hide();
			}
		}

		public void EnableNotificationIfNeeded(Player.Upgrade upgrade, UpgradeStatus.State status, bool researchTeamAvailable) {
			if(!Story.Instance.IsStoryLoaded) {
				return;
			}
			if(!_notificationIcon) {
				return;
			}
			// Status is stored only for this entry's upgrade, but the icon is refreshed for any
			// upgrade, since team availability concerns every entry.
			if(_upgrade == upgrade) {
				_currentStatus = status;
			}

			RefreshNotif(researchTeamAvailable);
		}

		private void RefreshNotif(bool researchTeamAvailable) {
			if(_currentStatus == UpgradeStatus.State.ReadyForNext) {
				if(CanBeBought(_upgrade) && researchTeamAvailable) {
					_notificationIcon.Set(_currentStatus);
				} else {
					_notificationIcon.Hide();
				}
			} else {
				_notificationIcon.Set(_currentStatus);
			}
		}

		public bool CanBeBought(Player.Upgrade upgrade) {
			return CanBeBought(_upgradesInfo, upgrade);
		}

		public static bool CanBeBought(Player.Upgrades upgradesInfo, Player.Upgrade upgrade) {
			var upgradeCost = upgradesInfo.Cost(upgrade);
			// A null cost means no further level exists, so the upgrade cannot be bought.
			// Otherwise a cost of 500 metal with 480 metal held gives false.
			if(upgradeCost == null) {
				return false;
			}
			var playerMoney = Story.Instance.AvailableMoney(upgradeCost.Currency);
			return upgradeCost.Value <= playerMoney;
		}
	}
}
