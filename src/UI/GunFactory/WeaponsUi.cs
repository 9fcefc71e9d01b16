/*
 * Finds the EquippableWeapon children at Start and has each recheck its selection whenever the
 * MenuSimplePositioner on this object raises Visible.
 */
using UI.MainMenu;
using UnityEngine;

namespace UI.GunFactory
{
    public class WeaponsUi : MonoBehaviour
    {
        private EquippableWeapon[] _weaponIcons;

        private void Start()
        {
            _weaponIcons = GetComponentsInChildren<EquippableWeapon>();
            GetComponent<MenuSimplePositioner>().Visible += RefreshWeaponIcons;
        }

        private void RefreshWeaponIcons()
        {
            foreach (EquippableWeapon weaponIcon in _weaponIcons)
            {
                weaponIcon.CheckForSelection();
            }
        }
    }
}
