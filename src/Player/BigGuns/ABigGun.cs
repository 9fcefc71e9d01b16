/*
 * Shared behaviour for the big guns. Each subclass names its BigGunType, and that name is used to
 * find its JSON entry when the story loads, after which the upgrades are loaded. GiveReward spawns
 * an on-screen bonus text and an ammo crate prefab. The crate's ammo is set to the JSON reward,
 * and subscribers are told which gun earned it. The chosen gun is saved in PlayerPrefs.
 */
using System.Linq;
using ActionBonuses;
using Boomlagoon.JSON;
using Init.Story;
using Scraps;
using UnityEngine;
using UnityEngine.UI;

namespace Player.BigGuns {
	public abstract class ABigGun : AWeapon {
		
		public static event OnBigGunCrateEarnedHandler OnBigGunCrateEarned;
		public delegate void OnBigGunCrateEarnedHandler(BigGunType bigGunType);
	
		public enum BigGunType {
			NOTHING,
		
			SUPERSHOT,
			LASER,
			VULCAIN_GUN,
			ATOMIC_NODE,
			TESLA_GUN
		}
	
		public abstract BigGunType BigGun { get; }

		private void Awake() {
			Story.StoryLoaded += OnStoryLoaded;
		}

		private void OnStoryLoaded() {
			
			// The entry whose "text" equals the enum name is chosen, and First throws if no entry
			// matches.
			var bigGunsJson = StoryHelper.BigGunsJson(Story.Instance.StoryJson());
			
			Json = bigGunsJson
				.First(x => x.Obj["text"].Str == BigGun.ToString()).Obj;
				
			LoadUpgrades();
	
		}
		
		protected override void OnDestroy() {
			base.OnDestroy();
			Story.StoryLoaded -= OnStoryLoaded;
		}
		
		protected override void GiveReward() {

			var bonusTextGO = Instantiate(
				ActionBonusGiver.Instance.BonusTextPrefab, 
				ScreenCenter, 
				Quaternion.identity
			);

			bonusTextGO.transform.SetParent(ActionBonusGiver.Instance.TextParent);
			
			// Create reward object (Big Gun Rounds)

			var rewardGO = Instantiate(RewardPrefab, WorldScreenCenter, 
				Quaternion.identity);

			var bigGunCrate = rewardGO.GetComponentInChildren<BigGunGarbage>();
			
			// If the prefab has no BigGunGarbage, the text is left with its default content and no
			// event is raised.
			if (bigGunCrate == null) return;
			
			
			bonusTextGO.GetComponent<Text>().text = $"BIG GUN ROUNDS +{Reward}";
			
			bigGunCrate.NbBigGunAmmo = Reward;
				
			if (OnBigGunCrateEarned != null) {
				OnBigGunCrateEarned.Invoke(BigGun);
			}
		}

		/// <summary>
		/// Saved under "SecondaryGun", with NOTHING when the key is unset. Enum.Parse throws if the
		/// stored string is not a member name.
		/// </summary>
		public static BigGunType SelectedBigGun {
			get { return (BigGunType)System.Enum.Parse(typeof(BigGunType), PlayerPrefs.GetString("SecondaryGun", nameof(BigGunType.NOTHING))); }
			set {
				PlayerPrefs.SetString("SecondaryGun", value.ToString());
			}
		}
	}
}
