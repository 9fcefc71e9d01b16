/*
 * Tests for marks: how they are earned from the level statistics, counted and announced once, and
 * how the menu lists their rewards and collects each reward once. A helper builds each mark's data
 * prefab, and another builds the reward view prefab that the rewards list fills. The first test
 * earns a mark in a game, then opens a menu scene and collects it through the description panel.
 * Static events are subscribed to inside try blocks and always removed in finally, so they do not
 * carry over to other tests.
 */
using System.Linq;
using Base;
using Enemies;
using Init.Story;
using Marks;
using Marks.RewardMenu;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MarkTests : GameTest
    {
        /// <summary>
        /// Builds a registered data prefab whose id is "mark_" followed by the name; the
        /// progression file is later checked for that id.
        /// </summary>
        private static MarkData Data(string name, int amountForReward, int metal, int gems)
        {
            var data = Build.Root(name).AddComponent<MarkData>();
            Host.Prefab(data.gameObject);
            data.Id = "mark_" + name;
            data.Name = name;
            data.AmountForReward = amountForReward;
            data.MetalRewardValue = metal;
            data.GemRewardValue = gems;
            return data;
        }

        [Fact]
        public void EarnedMarksAreCountedOnceAndTheirRewardsCollectedOnce()
        {
            var generator = Build.Root("Marks").AddComponent<MarksGenerator>();
            var sniper = generator.gameObject.AddComponent<SniperMark>();
            sniper.ShotsNeeded = 3;
            sniper.ShotsForNextLevel = 10;
            sniper.DataPrefab = Data("Sniper", 1, 100, 0);
            generator.gameObject.AddComponent<SpendthriftMark>().DataPrefab = Data("Spendthrift", 3, 0, 5);
            // The generator is activated only after both marks are attached, and one frame runs so
            // they initialise before stats arrive.
            generator.gameObject.SetActive(true);
            Host.RunFrames(1);
            var distributions = 0;
            MarksGenerator.OnMarkDistributionHandler onDistribution = nb => distributions++;
            MarksGenerator.OnMarkDistribution += onDistribution;
            try
            {
                // Three hits reach ShotsNeeded of 3, so only the Sniper mark is earned.
                for (var i = 0; i < 3; i++)
                {
                    Stats.Instance.AddHit();
                }
                Assert.Equal(new Mark[] { sniper }, generator.GetEarnedMarks());
                // A second call must not count the mark again or raise another distribution, so
                // the count and the event tally both stay at 1.
                generator.GetEarnedMarks();
                Assert.Equal(1, Stats.Instance.GetMarksCount("Sniper", false));
                Assert.Equal(1, distributions);
            }
            finally
            {
                MarksGenerator.OnMarkDistribution -= onDistribution;
            }

            // Colors and sprites are created first in the menu, since the reward views draw on
            // them.
            var menu = new MenuScene(root =>
            {
                Build.Add<YamgunColors>(root, "Colors");
                var sprites = Build.Add<YamgunSprites>(root, "Sprites");
                sprites.Metal = Build.Named<Sprite>("metal");
                sprites.Gems = Build.Named<Sprite>("gems");
            });
            var filler = Build.Child(menu.Root, "Rewards", true).AddComponent<RewardsViewFiller>();
            filler.gameObject.AddComponent<GridLayoutGroup>().constraintCount = 2;
            filler.gameObject.AddComponent<Common.GridLayoutExpender>();
            filler.MarkDataList = new[] { sniper.DataPrefab, generator.GetComponent<SpendthriftMark>().DataPrefab };
            filler.TopNavigationItem = menu.Defend;
            filler.RewardViewPrefab = RewardView();
            var panel = filler.DescriptionPanel = Build.Add<RewardDescriptionPanel>(menu.Root, "Description");
            panel.Name = Build.Add<Text>(panel.gameObject, "Name");
            panel.Description = Build.Add<Text>(panel.gameObject, "Text");
            panel.Amount = Build.Add<Text>(panel.gameObject, "Amount");
            panel.RewardAmount = Build.Add<Text>(panel.gameObject, "Reward");
            panel.Icon = Build.Add<Image>(panel.gameObject, "Icon");
            panel.RewardImage = Build.Add<Image>(panel.gameObject, "RewardIcon");
            panel.CollectButton = Build.Add<Button>(panel.gameObject, "Collect");
            menu.Open();
            var collected = new System.Collections.Generic.List<int>();
            // Each report is packed into one number: 1 collected of 2 becomes 12.
            System.Action<int, int> onCollected = (done, total) => collected.Add(done * 10 + total);
            RewardsViewFiller.RewardsCollected += onCollected;
            try
            {
                var views = filler.GetComponentsInChildren<Reward>();
                // Sniper needs 1 and has 1, so it reads "1/1" and is ready; Spendthrift needs 3
                // and has none.
                Assert.Equal(new[] { "1/1", "0/3" }, views.Select(view => view.Amount.text));
                Assert.Equal("100", views[0].RewardAmount.text);
                Assert.True(views[0].GetComponent<Animator>().GetBool("Ready"));
                Assert.False(views[1].GetComponent<Animator>().GetBool("Ready"));

                views[0].OnClickedFromUi();
                Assert.True(panel.CollectButton.interactable);
                // Collecting twice must add the 100 metal only once; afterwards the reward shows
                // "COMPLETED" and the button is disabled.
                panel.Collect();
                panel.Collect();
                Assert.Equal(100, menu.Story.MetalAvailable);
                Assert.Equal("COMPLETED", views[0].RewardAmount.text);
                Assert.False(panel.CollectButton.interactable);
                Assert.Equal(new[] { 12 }, collected);
                // Collecting saves progression, and the saved file names the collected mark by its
                // id.
                Assert.Contains("mark_Sniper", System.IO.File.ReadAllText(Story.ProgressionFile));

                views[1].OnClickedFromUi();
                panel.Collect();
                Assert.Equal(10, menu.Story.GemsAvailable);
                panel.Close();
                Assert.False(panel.gameObject.activeSelf);
            }
            finally
            {
                RewardsViewFiller.RewardsCollected -= onCollected;
            }
        }

        /// <summary>
        /// Builds the prefab the filler copies for each mark. It has an Animator whose "Ready" flag
        /// the test reads, and a Button for selection.
        /// </summary>
        private static Reward RewardView()
        {
            var view = Build.Root("RewardView", true);
            view.AddComponent<Animator>();
            view.AddComponent<Button>();
            var reward = view.AddComponent<Reward>();
            reward.Name = Build.Add<Text>(view, "Name");
            reward.ShortDescription = Build.Add<Text>(view, "Text");
            reward.Amount = Build.Add<Text>(view, "Amount");
            reward.RewardAmount = Build.Add<Text>(view, "Reward");
            reward.Icon = Build.Add<Image>(view, "Icon");
            reward.LevelIcon = Build.Add<Image>(view, "Level");
            reward.Gauge = Build.Add<Image>(view, "Gauge");
            reward.RewardImage = Build.Add<Image>(view, "RewardIcon");
            Host.Prefab(view);
            return reward;
        }

        /// <summary>
        /// Each mark is checked against one shared set of statistics, and then again after a second
        /// batch. The first batch leaves Protector and NoHelp obtained and the rest not.
        /// </summary>
        [Fact]
        public void EachMarkHasItsOwnRuleOnTheLevelsStatistics()
        {
            var marks = Build.Root("Marks");
            var greedy = marks.AddComponent<GreedyMark>();
            greedy.NbAmmoNeeded = 10;
            greedy.NbAmmoForNextLevel = 20;
            var protector = marks.AddComponent<ProtectorMark>();
            protector.MinDamageAmount = 2;
            protector.MinDamageAmountNextLevel = 5;
            var flySwatter = marks.AddComponent<FlySwatterMark>();
            var arachnophobe = marks.AddComponent<ArachnophobeMark>();
            var exterminator = marks.AddComponent<ExterminatorMark>();
            var justInTime = marks.AddComponent<JustInTimeMark>();
            var noHelp = marks.AddComponent<NoHelpMark>();

            // Twenty ammo collected is exactly Greedy's next-level amount, yet Greedy stays
            // unobtained.
            Stats.Instance.AddAmmoCollected(20);
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Moskito, 0, 1f);
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Moskitor, 0, 3f);
            for (var i = 0; i < 4; i++)
            {
                Stats.Instance.AddKill(Enemy.EnemiesTypes.SpiderMama, 0, 0f);
            }
            Stats.Instance.AddSpiderMamaPerfectKill();
            Stats.Instance.AddInGameBonus("EXTERMINATION", 1);
            Stats.Instance.AddTruckGenerated(BulletPool.BulletType.Acid);
            MainBase.FinalBaseHealth = 25f;

            Assert.False(greedy.Obtained());
            Assert.True(protector.Obtained());
            Assert.False(flySwatter.Obtained());
            Assert.False(arachnophobe.Obtained());
            Assert.False(exterminator.Obtained());
            Assert.False(justInTime.Obtained());
            Assert.True(noHelp.Obtained());

            // The second batch adds one more perfect SpiderMama kill, one more EXTERMINATION
            // bonus, a negative wall damage and a collected acid truck, and drops base health from
            // 25 to 24. Three marks become obtained and two are lost.
            Stats.Instance.AddSpiderMamaPerfectKill();
            Stats.Instance.AddInGameBonus("EXTERMINATION", 1);
            Stats.Instance.AddWallDamage(-1);
            Stats.Instance.AddTruckCollected(BulletPool.BulletType.Acid);
            MainBase.FinalBaseHealth = 24f;
            Assert.True(arachnophobe.Obtained());
            Assert.True(exterminator.Obtained());
            Assert.True(justInTime.Obtained());
            Assert.False(protector.Obtained());
            Assert.False(noHelp.Obtained());
        }
    }
}
