/*
 * A weapon slot named after a big gun or special ability enum value. Update keeps its child toggle
 * lit while that value is the current selection. OpenEquipMenu passes its texts, icon and type to
 * EquippedWeaponPanel, then switches the factory menu to the equip view.
 */
using UnityEngine;

public class EquippableWeapon : MonoBehaviour {

	public string FullName;
	public string Description;
	public string Effect;

	private MyToggle _equippedToggle;
	private ABigGun.BigGunType _bigGun;
	private ASpecialAbility.SpecialAbilities _specAb;

	private void Start() {
		this._equippedToggle = GetComponentInChildren<MyToggle> ();
		// The name is tried against both enums; when it fails to parse, the exception is swallowed
		// and that field keeps its default value.
		try {
			this._bigGun = (ABigGun.BigGunType) System.Enum.Parse (typeof(ABigGun.BigGunType), this.name);
			}
			catch (System.Exception) {
				
		}
		
		try {
			this._specAb = (ASpecialAbility.SpecialAbilities) System.Enum.Parse (typeof(ASpecialAbility.SpecialAbilities), this.name);
			}
			catch (System.Exception) {
				
		}
	}

	private void Update() {
		// A match on NOTHING never lights the toggle, so a slot left at NOTHING in one category
		// depends only on the other.
		this._equippedToggle.IsOn = (this._specAb == ASpecialAbility.SelectedSpecialAbility && ASpecialAbility.SelectedSpecialAbility != ASpecialAbility.SpecialAbilities.NOTHING) ||
			(this._bigGun == ABigGun.SelectedBigGun && ABigGun.SelectedBigGun != ABigGun.BigGunType.NOTHING);
	}

	public void OpenEquipMenu() 
	{
		// The icon is the sprite of the first child's Image.
		EquippedWeaponPanel.Instance.Show (this.FullName, this.Effect, this.Description, this.transform.GetChild (0).GetComponent<UnityEngine.UI.Image>().sprite,
			this._equippedToggle.IsOn, this._bigGun, this._specAb);
		GunFactoryMenu.Instance.ShowEquipWeaponMenu ();
	}
}
