/*
 * Runs the gun factory menu through xUnit tests, each on the fresh data folder that GameTest sets
 * up. Tests build a MenuScene with the tabs they need, optionally write a story or progression
 * file first, open it, then press dots, panels and confirm boxes. Afterwards they check texts,
 * currencies, upgrade levels and saved states. RunUntil turns real elapsed time into frames for
 * timed research. Level reads the installed level back from the story and progression.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Boomlagoon.JSON;
using Common;
using IAP;
using Init;
using Init.Story;
using Player;
using Player.BigGuns;
using Player.SpecialDrops;
using UI.GunFactory;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GunFactoryTests : GameTest
    {
        /// <summary>The shipped story, but with a research of one second for the first Metal storage level.</summary>
        private void WriteQuickResearchStory()
        {
            // Loads the default story from Resources, edits it, and writes it to story.json in the
            // test's own data folder.
            var story = JSONObject.Parse(((TextAsset)Resources.Load("Default/story")).text);
            // Index 1 of researchTimes is set to one second, matching the "LEVEL 1" research time
            // of 1s asserted later.
            story.GetObject("player").GetObject("upgrades").GetObject("MetalStorage")["researchTimes"].Array[1].Number = 1;
            File.WriteAllText(Path.Combine(DataPath, "story.json"), story.ToString());
        }

        /// <summary>Runs frames until the condition holds, for at most a few seconds of real time.</summary>
        private static void RunUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            // Polls about every 20 ms with one frame per pass, giving up after 5 seconds of
            // wall-clock time. The final assert fails the test if the condition never held.
            while (!condition() && clock.Elapsed.TotalSeconds < 5)
            {
                Host.RunFrames(1);
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        private static MenuScene OpenMenu(Func<MenuScene, UpgradesTab> upgrades, out UpgradesTab tab)
        {
            var menu = new MenuScene();
            // The tab is built before Open, so its components exist when the scene is activated.
            tab = upgrades(menu);
            return menu.Open();
        }

        private static int Level(MenuScene menu, Upgrade upgrade) =>
            new Upgrades(menu.Story.StoryJson(), menu.Story.Progression).CurrentLevel(upgrade);

        [Fact]
        public void WeaponsShowWhetherTheyAreOwnedAndEquippingOneSavesTheChoice()
        {
            // The progression has 10 gems and entries for bg_laser and sa_jammer but none for the
            // tesla gun. The asserts expect LASER enabled and TESLA_GUN disabled, with its icon
            // blacked out.
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"bg_laser\": 0, \"sa_jammer\": 0}");
            var menu = new MenuScene();
            var weapons = new WeaponsTab(menu, "LASER", "TESLA_GUN", "JAMMER");
            menu.Open();

            Assert.True(weapons.Icon("LASER").GetComponent<Button>().interactable);
            Assert.False(weapons.Icon("TESLA_GUN").GetComponent<Button>().interactable);
            Assert.Equal(Color.black, weapons.Icon("TESLA_GUN").transform.GetChild(0).GetComponent<Image>().color);
            // A TESLA_GUN icon created after the menu opened is still disabled as soon as it
            // becomes active.
            var shownLater = Build.Root("TESLA_GUN", true);
            shownLater.AddComponent<Button>();
            Build.Add<Image>(shownLater, "Icon");
            shownLater.AddComponent<DisableHiddenWeapon>();
            shownLater.SetActive(true);
            Assert.False(shownLater.GetComponent<Button>().interactable);

            weapons.Icon("LASER").GetComponent<EquippableWeapon>().OpenEquipMenu();
            Host.RunFrames(1);
            Assert.Equal(ABigGun.BigGunType.LASER, ABigGun.SelectedBigGun);
            Assert.True(weapons.Equipped("LASER"));

            // The Mobile target applies only to this one call and is restored in finally, so later
            // tests run as PCConsole again.
            GameMode.Target = GameMode.TargetGroups.Mobile;
            try
            {
                weapons.Icon("JAMMER").GetComponent<EquippableWeapon>().OpenEquipMenu();
            }
            finally
            {
                GameMode.Target = GameMode.TargetGroups.PCConsole;
            }
            Assert.Equal("jammer", weapons.EquipPanel.Title.text);
            Assert.True(weapons.EquipPanel.EquipButton.gameObject.activeSelf);
            weapons.EquipPanel.Equip();
            Host.RunFrames(1);
            Assert.Equal(Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.JAMMER, Player.SpecialAbilities.ASpecialAbility.SelectedSpecialAbility);
            Assert.True(weapons.Equipped("JAMMER"));
            // Equipping the jammer leaves the laser equipped, because the big gun and the special
            // ability are chosen separately.
            Assert.True(weapons.Equipped("LASER"));
        }

        [Fact]
        public void BuyingAnUpgradeStartsAResearchThatRaisesItsLevelOnceInstalled()
        {
            WriteQuickResearchStory();
            var menu = OpenMenu(m => new UpgradesTab(m.Root, Upgrade.MetalStorage), out var tab);
            menu.Story.MetalAvailable = 300;

            tab.Dot(Upgrade.MetalStorage).ValueChanged(true);
            Assert.Equal("LEVEL 1", tab.Buy.UpgradeLevel.text);
            // With 300 metal and a cost of 200, accepting leaves 300 - 200 = 100.
            Assert.Equal("200", tab.Buy.UpgradeCost.text);
            Assert.Equal("Research time:\n1s", tab.Buy.UpgradeTime.text);
            tab.Panel.BuyClicked();
            Assert.Equal("Do you want to unlock Metal storage for 200 Metal?", tab.ConfirmBox.PromptLabel.text);
            tab.ConfirmBox.Accept();

            Assert.Equal(100, menu.Story.MetalAvailable);
            Assert.Equal(UpgradeStatus.State.Upgrading, UpgradeStatus.Load("MetalStorage"));
            Assert.Equal("UPGRADING...", tab.Upgrading.UpgradeText.text);
            // The one-second research time written by WriteQuickResearchStory lets this wait end
            // within RunUntil's five seconds.
            RunUntil(() => UpgradeStatus.Load("MetalStorage") == UpgradeStatus.State.ReadyForValidation);
            Assert.Equal("ready", tab.AnyAvailable.GetComponentInChildren<NotificationIcon>(true).NotifImage.sprite.name);

            // A second buy on a finished research installs it: the level becomes 1, the state
            // ReadyForNext, and the level indicator shows one point on and one off.
            tab.Panel.BuyClicked();
            Host.RunFrames(1);
            Assert.Equal(1, Level(menu, Upgrade.MetalStorage));
            Assert.Equal(UpgradeStatus.State.ReadyForNext, UpgradeStatus.Load("MetalStorage"));
            Assert.Equal(new[] { "PointOn", "PointOff" }, tab.Panel.GetComponentInChildren<LevelPointIndicator>().GetComponentsInChildren<Image>().Select(i => i.name));
            menu.Story.MetalAvailable = 800;
            Assert.Equal(800, menu.Story.MetalAvailable);
        }

        [Fact]
        public void AResearchGoesOnAcrossARestart()
        {
            WriteQuickResearchStory();
            var menu = OpenMenu(m => new UpgradesTab(m.Root, Upgrade.MetalStorage), out var tab);
            menu.Story.MetalAvailable = 300;
            tab.Dot(Upgrade.MetalStorage).ValueChanged(true);
            tab.Panel.BuyClicked();
            tab.ConfirmBox.Accept();

            // Host.Reset stands for a restart; the research state must come back from saved data
            // when the menu opens again.
            Host.Reset();
            OpenMenu(m => new UpgradesTab(m.Root, Upgrade.MetalStorage), out tab);
            Assert.Equal(UpgradeStatus.State.Upgrading, UpgradeStatus.Load("MetalStorage"));
            RunUntil(() => UpgradeStatus.Load("MetalStorage") == UpgradeStatus.State.ReadyForValidation);
        }

        [Fact]
        public void ResearchNeedsAFreeTeamAndTheMoneyOfItsCurrency()
        {
            var menu = OpenMenu(m => new UpgradesTab(m.Root, Upgrade.MetalStorage, Upgrade.ResearchTeams, Upgrade.AcidBullet), out var tab);
            menu.Story.MetalAvailable = 500;
            tab.Dot(Upgrade.MetalStorage).ValueChanged(true);
            tab.Panel.BuyClicked();
            tab.ConfirmBox.Accept();

            tab.Dot(Upgrade.AcidBullet).ValueChanged(true);
            tab.Panel.BuyClicked();
            // Starting a second research while one team is busy is refused with this prompt.
            Assert.Equal("Increase your Research Teams to research more than 1 upgrade at the same time.", tab.ConfirmBox.PromptLabel.text);
            tab.ConfirmBox.Refuse();

            tab.Dot(Upgrade.ResearchTeams).ValueChanged(true);
            tab.Panel.BuyClicked();
            Assert.Equal("Not enough Gems to purchase Research teams", tab.ConfirmBox.PromptLabel.text);
            // Only the MetalStorage research was paid for: 500 - 200 = 300 metal, and AcidBullet
            // stays ReadyForNext.
            Assert.Equal(300, menu.Story.MetalAvailable);
            Assert.Equal(UpgradeStatus.State.ReadyForNext, UpgradeStatus.Load("AcidBullet"));
        }

        [Fact]
        public void GemsSkipTheRestOfAResearch()
        {
            var menu = OpenMenu(m => new UpgradesTab(m.Root, Upgrade.AcidBullet), out var tab);
            menu.Story.MetalAvailable = 150;
            tab.Dot(Upgrade.AcidBullet).ValueChanged(true);
            tab.Panel.BuyClicked();
            tab.ConfirmBox.Accept();

            // Buying again during a running research offers to skip it for gems, here for 1.
            tab.Panel.BuyClicked();
            Assert.Equal("Do you want to upgrade now for 1 ?", tab.ConfirmBox.PromptLabel.text);
            tab.ConfirmBox.Accept();

            // Skipping spends one gem (10 → 9), installs level 1, marks AcidBullet as the
            // just-bought bullet, and removes its PlayerPrefs timer.
            Assert.Equal(9, menu.Story.GemsAvailable);
            Assert.Equal(1, Level(menu, Upgrade.AcidBullet));
            Assert.Equal("AcidBullet", TruckDropper.JustBoughtBullet);
            Assert.False(PlayerPrefs.HasKey("PersistantTimer_AcidBullet"));
        }

        [Fact]
        public void GemPacksSellMetalWithinTheStorageAndNeedTheGems()
        {
            var menu = new MenuScene();
            var box = Build.ConfirmBox(menu.Root);
            GemIAPMetalValue Pack<T>() where T : GemIAPMetalValue
            {
                var pack = Build.Add<T>(menu.Root, typeof(T).Name);
                pack.gameObject.AddComponent<Button>();
                pack.GemCostText = Build.Add<Text>(pack.gameObject, "Gems");
                pack.MetalValueText = Build.Add<Text>(pack.gameObject, "Metal");
                pack.ConfirmBox = box;
                return pack;
            }
            var constant = (GemIAPConstantMetalValue)Pack<GemIAPConstantMetalValue>();
            constant.MetalValue = 150;
            var full = Pack<GemIAPFullMetalValue>();
            menu.Open();

            Assert.Equal("1", constant.GemCostText.text);
            constant.OnBuyClickedFromUi();
            // The constant pack sells 150 metal for 1 gem, leaving 150 metal and 9 gems.
            Assert.Equal("You are about to purchase 150 metal for 1 gems", box.PromptLabel.text);
            box.Accept();
            Assert.Equal(150, menu.Story.MetalAvailable);
            Assert.Equal(9, menu.Story.GemsAvailable);

            // FULL shows what fills the storage: 500 - 150 held = 350. Buying it reaches 500 and
            // costs 2 gems (9 → 7), then the button is disabled.
            Assert.Equal("FULL: 350", full.MetalValueText.text);
            full.OnBuyClickedFromUi();
            box.Accept();
            Assert.Equal(500, menu.Story.MetalAvailable);
            Assert.Equal(7, menu.Story.GemsAvailable);
            Assert.False(full.GetComponent<Button>().interactable);

            menu.Story.MetalAvailable = 0;
            menu.Story.GemsAvailable = 0;
            // With no gems the purchase is refused, and accepting the message leaves the metal at
            // 0.
            constant.OnBuyClickedFromUi();
            Assert.Equal("Not enough gems to complete purchase", box.PromptLabel.text);
            box.Accept();
            Assert.Equal(0, menu.Story.MetalAvailable);
        }

        [Fact]
        public void TimesAreShownInDaysToSecondsAndSkippingCostsItsSquareRoot()
        {
            // 90061 s = 86400 + 3600 + 60 + 1, one each of day, hour, minute and second; 3600
            // shows only the non-zero unit.
            Assert.Equal("1d1h1m1s", new TimeHelper(90061).ToString());
            Assert.Equal("1h", new TimeHelper(3600).ToString());
            Assert.Equal(6, UiUpgrades.CostToSkip(3600));
            // A fraction of a second still costs 1 gem, while zero time costs nothing.
            Assert.Equal(1, UiUpgrades.CostToSkip(0.5f));
            Assert.Equal(0, UiUpgrades.CostToSkip(0));
        }

        [Fact]
        public void TheUpgradePanelBuysWithMetalOnceConfirmed()
        {
            var menu = new MenuScene();
            var panel = Build.Add<UpgradesPanel>(menu.Root, "UpgradesPanel");
            panel.DescriptionPanel = Build.Child(panel.gameObject, "Description");
            panel.Name = Build.Add<Text>(panel.gameObject, "Name");
            panel.Description = Build.Add<Text>(panel.gameObject, "Text");
            panel.Icon = Build.Add<Image>(panel.gameObject, "Icon");
            panel.Level = Build.Add<Text>(panel.gameObject, "Level");
            panel.Cost = Build.Add<Text>(panel.gameObject, "Cost");
            panel.MetalIcon = Build.Add<Image>(panel.gameObject, "Metal");
            panel.BuyButton = Build.Add<Button>(panel.gameObject, "Buy");
            panel.UpgradeButton = Build.Add<Button>(panel.gameObject, "Upgrade");
            panel.ConfirmBox = Build.ConfirmBox(menu.Root);
            menu.Open();
            var bought = 0;
            // The upgrade costs 150 metal, and the callback counts completed purchases.
            panel.ShowUpgrade("AcidBullet", "Acid bullet", "Burns", null, 0, 150, () => bought++);

            // With no metal the panel shows the refusal prompt. With 200 metal, accepting runs the
            // callback once and leaves 200 - 150 = 50.
            panel.Buy();
            Assert.Equal("Acid bullet is not made for poor people", panel.ConfirmBox.PromptLabel.text);
            menu.Story.MetalAvailable = 200;
            panel.Buy();
            panel.ConfirmBox.Accept();
            Assert.Equal(1, bought);
            Assert.Equal(50, menu.Story.MetalAvailable);
        }
    }
}
