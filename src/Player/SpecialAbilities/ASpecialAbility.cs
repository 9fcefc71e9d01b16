/*
 * Base for the special abilities. It gives them a type tag, the animator trigger and bool names,
 * upgrade data loaded when the story loads, and the crate reward. The player's selected ability is
 * stored in PlayerPrefs through a static property.
 */
using System;
using System.Linq;
using ActionBonuses;
using Boomlagoon.JSON;
using Init.Story;
using Scraps;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player.SpecialAbilities
{
    public abstract class ASpecialAbility : AWeapon
    {
        public enum            SpecialAbilities
        {
            NOTHING,
            BLAST,
            NAPALM,
            TIMEFREEZE,
            SECOND_WALL,
            JAMMER
        }

        public delegate void OnAbilityCrateEarnedHandler(SpecialAbilities specialAbility);
        /// <summary>
        /// Static event, so subscribers outlive any single ability instance. It is raised only when
        /// the reward object holds a SpecialAbilityGarbage.
        /// </summary>
        public static event OnAbilityCrateEarnedHandler OnAbilityCrateEarned;

        public abstract SpecialAbilities SpecialAbilityType { get; }

        protected override string DeployTrigger { get { return "TriggerSA";}}
        protected override string FiringBool { get { return "DoingSA";}}

        private void Awake()
        {
            Story.StoryLoaded += OnStoryLoaded;
        }

        private void OnStoryLoaded()
        {
            // Finds the story entry whose "text" equals the enum name, such as "BLAST". First
            // throws if no entry matches, and then LoadUpgrades is not reached.
            Json = StoryHelper.SpecialAbilitiesJson(Story.Instance.StoryJson()).First(x => x.Obj["text"].Str == SpecialAbilityType.ToString()).Obj;
            LoadUpgrades();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Story.StoryLoaded -= OnStoryLoaded;
        }

        protected override void GiveReward()
        {
            GameObject entity = Instantiate(ActionBonusGiver.Instance.BonusTextPrefab, ScreenCenter, Quaternion.identity);
            entity.transform.SetParent(ActionBonusGiver.Instance.TextParent);

            GameObject rewardEntity = Instantiate(RewardPrefab, WorldScreenCenter, Quaternion.identity);

            SpecialAbilityGarbage scrapComponent = rewardEntity.GetComponentInChildren<SpecialAbilityGarbage>();
            // Without a scrap component, the text object stays with the prefab's default text and
            // no rounds or event are given.
            if (scrapComponent  == null)
                return;

            entity.GetComponent<Text>().text = String.Format("SPEC AB ROUNDS +{0}", Reward);

            scrapComponent.NbSpecialAbilityAmmo = Reward;

            if (OnAbilityCrateEarned != null)
                OnAbilityCrateEarned(SpecialAbilityType);

        }

        public static SpecialAbilities SelectedSpecialAbility
        {
            get
            {
                // Defaults to NOTHING when nothing is saved. Enum.Parse throws if the saved string
                // is not a member name.
                return (SpecialAbilities) Enum.Parse(typeof(SpecialAbilities), PlayerPrefs.GetString("SpecialAbility", "NOTHING"));
            }
            set { PlayerPrefs.SetString("SpecialAbility", value.ToString()); }
        }
    }
}
