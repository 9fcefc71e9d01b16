/*
 * Reports achievements that follow from story progress: weapon and ability unlocks, finished
 * levels, gold, upgrades, collected rewards and game completion. Start subscribes to two static
 * events, and to the menu and game-completion singletons only if they exist at that moment.
 * OnDestroy mirrors those subscriptions. Each handler reads the current Story instance again and
 * reports progress through AchievementsConnection. Nothing is cached between calls.
 */
using Init.Story;

namespace OnlineServices {

    public class StoryAchievements : Achievements {

        private void Start() {
            
            Init.Story.Story.StoryLoaded += CheckReportFromStory;
            Marks.RewardMenu.RewardsViewFiller.RewardsCollected += CheckReportRewardsCompleted;

            // If InMenuStory or GameCompleted does not exist when Start runs, this component never
            // receives their events.
            if (UI.MainMenu.InMenuStory.Instance != null) {
                UI.MainMenu.InMenuStory.Instance.UpgradeUpdated += CheckReportUpgradeBoughtEvents;
            }

            if (GameCompleted.Instance != null) {
                GameCompleted.Instance.OnGameCompleted += ReportGameCompleted;
            }
        }

        private void OnDestroy() {
            
            Init.Story.Story.StoryLoaded -= CheckReportFromStory;
            Marks.RewardMenu.RewardsViewFiller.RewardsCollected -= CheckReportRewardsCompleted;

            if (UI.MainMenu.InMenuStory.Instance != null) {
                UI.MainMenu.InMenuStory.Instance.UpgradeUpdated -= CheckReportUpgradeBoughtEvents;
            }

            if (GameCompleted.Instance != null) {
                GameCompleted.Instance.OnGameCompleted -= ReportGameCompleted;
            }
        }

        /// <summary>
        /// WorldSaver is also reported from CheckReportFromStory once every level is completed, so
        /// either path can complete it.
        /// </summary>
        private void ReportGameCompleted() {
            AchievementsConnection.Report(Names.WorldSaver, 100.0);
        }

        /// <summary>
        /// Runs on every story load and re-reports each unlocked weapon and ability. Every unlocked
        /// item also reports the shared HeavyWeapon or HighSkills achievement through its overload.
        /// </summary>
        void CheckReportFromStory() {

            ReportWeaponUnlock(Player.BigGuns.ABigGun.BigGunType.SUPERSHOT, Names.Supershot);
            ReportWeaponUnlock(Player.BigGuns.ABigGun.BigGunType.TESLA_GUN, Names.Tesla);
            ReportWeaponUnlock(Player.BigGuns.ABigGun.BigGunType.LASER, Names.Laser);
            ReportWeaponUnlock(Player.BigGuns.ABigGun.BigGunType.VULCAIN_GUN, Names.Vulcain);
            ReportWeaponUnlock(Player.BigGuns.ABigGun.BigGunType.ATOMIC_NODE, Names.AtomicNode);
            
            ReportWeaponUnlock(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.TIMEFREEZE, Names.TimeFreeze);
            ReportWeaponUnlock(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.BLAST, Names.Blast);
            ReportWeaponUnlock(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.JAMMER, Names.Jammer);
            ReportWeaponUnlock(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.NAPALM, Names.Napalm);
            ReportWeaponUnlock(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.SECOND_WALL, Names.SecondWall);

            if (Init.Story.Story.Instance.HasCompletedAllLevels()) {
                AchievementsConnection.Report(Names.WorldSaver, 100.0);
            }

            if (Init.Story.Story.Instance.HasAllGold()) {
                AchievementsConnection.Report(Names.AllGold, 100.0);
            }
        }

        /// <summary>
        /// Recounts all upgrades from the story JSON on every upgrade change. The upgradeId
        /// argument is used only for the bullet-type name checks at the end.
        /// </summary>
        void CheckReportUpgradeBoughtEvents(Player.Upgrade upgradeId) {

            double nbUpgradesBought = 0;
            double nbUpgradesMaxLevel = 0;

            int maxUpgrades = Player.Upgrades.NbUpgrades;

            // A fresh Upgrades object is built from the current story JSON and progression, so the
            // max-level checks see the state after this upgrade.
            var upgrades = new Player.Upgrades(Init.Story.Story.Instance.StoryJson(), Init.Story.Story.Instance.Progression);

            foreach (Player.Upgrade upgrade in Player.Upgrades.AllUpgrades) {

                var json = Init.Story.StoryHelper.FindUpgrade(Init.Story.Story.Instance.StoryJson(), upgrade);

                // The bought and max-level counts are kept apart: with 12 upgrades, 3 of them
                // unlocked and 1 at max level, this reports 25 for UpgradeMaster and about 8.33
                // for FullPower.
                nbUpgradesBought += Init.Story.Story.Instance.IsUnlocked(json) ? 1 : 0;
                nbUpgradesMaxLevel += upgrades.IsMaxLevel(upgrade) ? 1 : 0;
            }
            
            AchievementsConnection.Report(Names.UpgradeMaster, 100.0 * nbUpgradesBought / maxUpgrades);
            AchievementsConnection.Report(Names.FullPower, 100.0 * nbUpgradesMaxLevel / maxUpgrades);
            
            string upgradeName = Player.Upgrades.NameId(upgradeId);
            // The upgrade's name id is compared with the TruckDropper type names, and a match
            // reports a progress value of 0 for the linked achievement.
            if (upgradeName == Player.SpecialDrops.TruckDropper.Types.AcidBullet.ToString()) {
                AchievementsConnection.Report(Names.Chemist, 0);
            }
            if (upgradeName == Player.SpecialDrops.TruckDropper.Types.PiercingBullet.ToString()) {
                AchievementsConnection.Report(Names.Archer, 0);
            }
            if (upgradeName == Player.SpecialDrops.TruckDropper.Types.DumDumBullet.ToString()) {
                AchievementsConnection.Report(Names.Ram, 0);
            }
            if (upgradeName == Player.SpecialDrops.TruckDropper.Types.ExplosiveBullet.ToString()) {
                AchievementsConnection.Report(Names.DemolitionMan, 0);
            }
        }

        void CheckReportRewardsCompleted(int collectedRewards, int totalRewards) {
            // The division is in float, so 7 of 10 gives 70.0 and then 70.1 after the offset. A
            // totalRewards of 0 gives NaN or infinity instead of throwing.
            float achCompleteness = 100.0f * collectedRewards / totalRewards;
            
            achCompleteness += 0.1f; // so it counts anyway as we're at the exact boundary of achievements

            AchievementsConnection.Report(Names.Rewarded, achCompleteness);
        }

        /// <summary>
        /// The lookup uses the enum member's name as the weapon key in the story, so the enum names
        /// must match the JSON.
        /// </summary>
        void ReportWeaponUnlock(Player.BigGuns.ABigGun.BigGunType weaponName, Names correspondingAchievementName) {
            var jsonWeapon = Init.Story.Story.Instance.FindWeapon(weaponName.ToString());

            if (Init.Story.Story.Instance.IsUnlocked(jsonWeapon)) {
                AchievementsConnection.Report(correspondingAchievementName, 100.0);
                AchievementsConnection.Report(Names.HeavyWeapon, 100.0);
            }
        }

        /// <summary>
        /// This overload matches the one above, but for special abilities, and it reports
        /// HighSkills instead of HeavyWeapon.
        /// </summary>
        void ReportWeaponUnlock(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities weaponName, Names correspondingAchievementName) {
            var jsonWeapon = Init.Story.Story.Instance.FindWeapon(weaponName.ToString());

            if (Init.Story.Story.Instance.IsUnlocked(jsonWeapon)) {
                AchievementsConnection.Report(correspondingAchievementName, 100.0);
                AchievementsConnection.Report(Names.HighSkills, 100.0);
            }
        }
    }

}
