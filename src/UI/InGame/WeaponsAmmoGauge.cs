/*
 * Each frame mirrors the ship's big-gun and special-ability ammo as fill fractions and shows the
 * connection state on the toggle. The gauge and the toggle are hidden when neither weapon is
 * equipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame
{
	public class WeaponsAmmoGauge : MonoBehaviour
	{
		public RectTransform GaugePanel;
		public Image BigGunAmmoFill;
		public Image SpecialAbilityAmmoFill;
		public Toggle AmmoTypeImage;

		private void Update()
		{
			if (Player.SpaceShip.Instance.CurrentBigGun != null)
			{
				// The float cast avoids integer division, so 3 of 10 rounds gives 0.3 rather than
				// 0.
				BigGunAmmoFill.fillAmount = (float)Player.SpaceShip.Instance.CurrentBigGun.Rounds /
				                            Player.SpaceShip.Instance.CurrentBigGun.MaxRounds;
			}
			else
			{
				// An empty slot shows an empty fill.
				BigGunAmmoFill.fillAmount = 0;
			}

			if (Player.SpaceShip.Instance.CurrentSpecialAbility != null)
			{
				SpecialAbilityAmmoFill.fillAmount = (float) Player.SpaceShip.Instance.CurrentSpecialAbility.Rounds /
				                                    Player.SpaceShip.Instance.CurrentSpecialAbility.MaxRounds;
			}
			else
			{
				SpecialAbilityAmmoFill.fillAmount = 0;
			}
			AmmoTypeImage.isOn = Player.SpaceShip.Instance.IsConnected;
			GaugePanel.gameObject.SetActive(Player.SpaceShip.Instance.CurrentBigGun != null || Player.SpaceShip.Instance.CurrentSpecialAbility != null);
			AmmoTypeImage.gameObject.SetActive(Player.SpaceShip.Instance.CurrentBigGun != null || Player.SpaceShip.Instance.CurrentSpecialAbility != null);
		}
	}
}
