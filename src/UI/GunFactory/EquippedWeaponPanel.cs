/*
 * Single panel that displays one weapon and equips it. It stores the choice in the static
 * selection for big guns or special abilities and raises the matching event. A weapon counts as a
 * big gun whenever its big gun type is not NOTHING, otherwise as a special ability. Instance is
 * set in Awake so other components can reach the panel.
 */
using System;
using Player.BigGuns;
using Player.SpecialAbilities;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class EquippedWeaponPanel : MonoBehaviour {
		/// <summary>
		/// Empty default handlers let the events be raised without a null check.
		/// </summary>
		public event Action<ABigGun.BigGunType> BigGunEquipped = a => {};
		public event Action<ASpecialAbility.SpecialAbilities> SpecialAbilityEquipped = a => {};

		public static EquippedWeaponPanel Instance { get; private set; }

		public Text Title;
		public Color BgColor;
		public Color SaColor;
		public Animator EffectAnimator;
		public Image WeaponIcon;
		public MyToggle EquippedToggleBG;
		public MyToggle EquippedToggleSA;
		public Button EquippedButton;
		public Button EquipButton;
		public Toggle BigGunLineToggle;

		private ABigGun.BigGunType _bigGun;
		private ASpecialAbility.SpecialAbilities _specAb;

		private bool IsBigGun {
			get { return _bigGun != ABigGun.BigGunType.NOTHING; }
		}

		private void Awake() {
			Instance = this;
		}

		public void Show(string title, string effect, string desc, Sprite icon, bool equipped, ABigGun.BigGunType bigGun, ASpecialAbility.SpecialAbilities specAb) {
			Title.text = title;
			WeaponIcon.sprite = icon;
			if(bigGun != ABigGun.BigGunType.NOTHING) {
				EffectAnimator.SetTrigger(bigGun.ToString());
				Title.color = BgColor;
			}
			if(specAb != ASpecialAbility.SpecialAbilities.NOTHING) {
				EffectAnimator.SetTrigger(specAb.ToString());
				// If both values are set, the special ability color wins because it is applied
				// last.
				Title.color = SaColor;
			}
			_bigGun = bigGun;
			_specAb = specAb;
			EquippedToggleBG.IsOn = equipped && IsBigGun;
			EquippedToggleSA.IsOn = equipped && !IsBigGun;
			EquippedButton.gameObject.SetActive(equipped);
			EquipButton.gameObject.SetActive(!equipped);

			BigGunLineToggle.isOn = IsBigGun;
		}

		public void Equip(ABigGun.BigGunType bigGun, ASpecialAbility.SpecialAbilities specAb) {
			_bigGun = bigGun;
			_specAb = specAb;
			Equip();
		}

		public void Equip() {
			EquippedToggleBG.IsOn = IsBigGun;
			EquippedToggleSA.IsOn = !IsBigGun;
			if (IsBigGun) {
				ABigGun.SelectedBigGun = _bigGun;
				BigGunEquipped(_bigGun);
			}
			else {
				ASpecialAbility.SelectedSpecialAbility = _specAb;
				SpecialAbilityEquipped(_specAb);
			}
			// Equipping returns to the weapons list through its transition rather than instantly.
			GunFactoryMenu.Instance.GoToWeaponsMenu(false);
		}
	}
}
