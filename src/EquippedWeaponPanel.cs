/*
 * Singleton detail view for one weapon. Show fills title, icon, effect animation and equip state,
 * and stores the big gun and special ability. Equip then writes the stored value to the static
 * selection on ABigGun or ASpecialAbility and returns to the weapons menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquippedWeaponPanel : MonoBehaviour {
	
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

	public static EquippedWeaponPanel Instance { get; private set; }

	private ABigGun.BigGunType _bigGun;
	private ASpecialAbility.SpecialAbilities _specAb;

	/// <summary>
	/// Anything except NOTHING is a big gun, so an item with both fields NOTHING is handled as a
	/// special ability.
	/// </summary>
	private bool IsBigGun { get { return this._bigGun != ABigGun.BigGunType.NOTHING; } }

	private void Awake() {
		Instance = this;
	}

	public void Show(string title, string effect, string desc, Sprite icon, bool equipped, ABigGun.BigGunType bigGun, ASpecialAbility.SpecialAbilities specAb) 
	{
		Title.text = title;
		WeaponIcon.sprite = icon;

		if (bigGun != ABigGun.BigGunType.NOTHING)
		{
			EffectAnimator.SetTrigger( bigGun.ToString() );
			Title.color = BgColor;
		}

		// When both values are set, both triggers fire and SaColor wins because it is applied
		// last.
		if (specAb != ASpecialAbility.SpecialAbilities.NOTHING)
		{
			EffectAnimator.SetTrigger( specAb.ToString() );
			Title.color = SaColor;
		}

		_bigGun = bigGun;
		_specAb = specAb;

		// At most one of the two equipped toggles is on, chosen by IsBigGun.
		EquippedToggleBG.IsOn = (equipped && IsBigGun);
		EquippedToggleSA.IsOn = (equipped && !IsBigGun);

		EquippedButton.gameObject.SetActive(equipped);
		EquipButton.gameObject.SetActive(!equipped);

		BigGunLineToggle.isOn = IsBigGun;
	}

	public void Equip()
	{		
		// Marks the item equipped right away, without waiting for Show to run again.
		EquippedToggleBG.IsOn = IsBigGun;
		EquippedToggleSA.IsOn = !IsBigGun;

		if (IsBigGun)
		{
			ABigGun.SelectedBigGun = _bigGun;
		}
		else
		{
			ASpecialAbility.SelectedSpecialAbility = _specAb;
		}

		GunFactoryMenu.Instance.ShowWeaponsMenu ();
	}
}
