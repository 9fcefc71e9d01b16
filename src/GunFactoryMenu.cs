/*
 * Singleton that switches among three menu panels. Each Show calls HideAll first, which hides all
 * panels and turns both tab toggles off, then shows one panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunFactoryMenu : MonoBehaviour {
	
	public MenuPositioner UpgradesMenu;
	public MenuPositioner WeaponsMenu;
	public MenuPositioner EquipWeaponMenu;

	public Toggle UpgradesToggle;
	public Toggle WeaponsToggle;

	public static GunFactoryMenu Instance { get; private set; }
	
	private void Awake()
	{
		Instance = this;
	}

	private void HideAll()
	{
		this.UpgradesMenu.Hide ();
		this.WeaponsMenu.Hide ();
		this.EquipWeaponMenu.Hide ();

		this.UpgradesToggle.isOn = false;
		this.WeaponsToggle.isOn = false;
	}

	public void ShowUpgradesMenu()
	{
		HideAll ();

		UpgradesToggle.isOn = true;
		this.UpgradesMenu.Show ();
	}

	public void ShowWeaponsMenu()
	{
		HideAll ();

		WeaponsToggle.isOn = true;
		this.WeaponsMenu.Show ();
	}

	/// <summary>
	/// The equip menu has no tab of its own, so both toggles stay off.
	/// </summary>
	public void ShowEquipWeaponMenu()
	{
		HideAll ();
		this.EquipWeaponMenu.Show ();
	}
}
