/*
 * Switches the gun factory between its upgrades, weapons and shop sections. It moves a shared
 * positioner to each section's start index and lights only that section's tab toggle. The now flag
 * is passed on to the positioner.
 */
using UI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class GunFactoryMenu : MonoBehaviour {
		public static GunFactoryMenu Instance { get; private set; }

		public MenuMultiPositioner Positioner;
		public MenuPositionedElement UpgradesMenu;
		public MenuPositionedElement WeaponsMenu;
		public MenuPositionedElement ShopMenu;
		public MenuSimplePositioner WeaponsMenuSwap;
		public MenuSimplePositioner EquipWeaponMenuSwap;

		public Toggle UpgradesToggle;
		public Toggle WeaponsToggle;
		public Toggle ShopToggle;

		private void Awake() {
			Instance = this;
		}

		private void TurnOffToggles() {
			UpgradesToggle.isOn = false;
			WeaponsToggle.isOn = false;
			ShopToggle.isOn = false;
		}

		public void GoToUpgradesMenu(bool now) {
			// Every tab is turned off first, so exactly one stays lit afterward.
			TurnOffToggles();
			UpgradesToggle.isOn = true;
			Positioner.GoToPosition(UpgradesMenu.StartIndex, now);
		}

		public void GoToWeaponsMenu(bool now) {
			TurnOffToggles();
			WeaponsMenuSwap.Show();
			EquipWeaponMenuSwap.Hide();
			WeaponsToggle.isOn = true;
			Positioner.GoToPosition(WeaponsMenu.StartIndex, now);
		}

		public void GoToEquipWeaponMenu() {
			// The equip view swaps over the weapons section in place, so no tab is lit and the
			// positioner does not move.
			TurnOffToggles();
			WeaponsMenuSwap.Hide();
			EquipWeaponMenuSwap.Show();
		}

		public void GoToShopMenu(bool now) {
			TurnOffToggles();
			ShopToggle.isOn = true;
			Positioner.GoToPosition(ShopMenu.StartIndex, now);
		}
	}
}
