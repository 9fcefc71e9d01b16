/*
 * A weapon entry whose object name selects a big gun or a special ability, with an equipped mark
 * when that one is selected. Activating it equips directly on PC and console, or opens the equip
 * panel otherwise.
 */
using System;
using Common;
using Player.BigGuns;
using Player.SpecialAbilities;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class EquippableWeapon : MonoBehaviour {
		private MyToggle _equippedToggle;

		public String FullName;
		public String Description;
		public string Effect;

		private ABigGun.BigGunType _bigGun;
		private ASpecialAbility.SpecialAbilities _specAb;
		
		private void Start() {
			_equippedToggle = GetComponentInChildren<MyToggle>();
			// The name parses into at most one of the two enums. A failed parse is ignored and
			// leaves the field at its default value.
			try {
				_bigGun = (ABigGun.BigGunType) Enum.Parse(typeof (ABigGun.BigGunType), name);
			} catch(Exception) {}
			try {
				_specAb = (ASpecialAbility.SpecialAbilities) Enum.Parse(typeof (ASpecialAbility.SpecialAbilities), name);
			} catch(Exception) {}
				
			CheckForSelection();
		}

		public void CheckForSelection() {
			if(_equippedToggle == null) {return;}
			// && binds tighter than ||, so the mark is on when either selection matches this entry
			// and is not NOTHING.
			_equippedToggle.IsOn =
				_specAb == ASpecialAbility.SelectedSpecialAbility && ASpecialAbility.SelectedSpecialAbility != ASpecialAbility.SpecialAbilities.NOTHING ||
				_bigGun == ABigGun.SelectedBigGun && ABigGun.SelectedBigGun != ABigGun.BigGunType.NOTHING;
		}
		
		public void OpenEquipMenu() {
			if(Init.GameMode.Target == Init.GameMode.TargetGroups.PCConsole) {
				EquippedWeaponPanel.Instance.Equip(_bigGun, _specAb);
			} else {
				EquippedWeaponPanel.Instance.Show(FullName, Effect, Description, transform.GetChild(0).GetComponent<Image>().sprite, _equippedToggle.IsOn, _bigGun, _specAb);
				GunFactoryMenu.Instance.GoToEquipWeaponMenu();
			}
		}
	}
}
