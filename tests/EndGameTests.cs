/*
 * Plays levels through to their end screen and follows the rewards as they are counted, turned
 * into crates, collected and saved. Collect touches each given scrap or crate to the ship and then
 * runs a frame. Mark attaches a mark type to the game's Marks object, with data worth a set amount
 * of metal. The other tests check when a next-level button is offered, that game completion is
 * reported once, and the link back to the menu or the gun factory.
 */
using System.IO;
using System.Linq;
using Init.Story;
using Marks;
using Scraps;
using UI.InGame.EndGame;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class EndGameTests : GameTest
    {
        private static void Collect(GameScene game, System.Collections.Generic.IEnumerable<Component> scraps)
        {
            // The items are copied into an array first, so the loop does not walk a collection
            // that the triggers may change.
            foreach (var scrap in scraps.ToArray())
            {
                Host.Trigger(scrap.gameObject, game.Ship.gameObject);
            }
            Host.RunFrames(1);
        }

        /// <summary>
        /// Creates a MarkData with the given id, name and metal value, and links it as the data
        /// prefab of a new T on the game's Marks object.
        /// </summary>
        private static MarkData Mark<T>(GameScene game, string name, int metal) where T : Mark
        {
            var data = Build.Add<MarkData>(game.Root, name);
            data.Id = "mark_" + name;
            data.Name = name;
            data.ShortDescription = name + " mark";
            data.MetalValue = metal;
            game.Marks.gameObject.AddComponent<T>().DataPrefab = data;
            return data;
        }

        [Fact]
        public void AWonLevelCountsItsRewardsIntoCratesThenOffersTheNextLevel()
        {
            var game = new GameScene("main_wall_2");
            Mark<AwayMark>(game, "Away", 5);
            game.Open();
            // The in-game bonus of 12 is the first of the three counted rewards.
            Stats.Instance.AddInGameBonus("XFRAG", 12);
            game.Spawns.CancelAndKillSpawns();
            Host.RunFrames(2);
            Assert.True(game.EndGame.Victory);
            // After victory, the central panel stays hidden until the ship docks and every scrap
            // has been collected.
            Assert.False(game.EndGame.CentralPanel.activeSelf);

            game.Dock();
            Collect(game, AGarbage.AllGarbages);
            Assert.True(game.EndGame.CentralPanel.activeSelf);
            var medal = (TextIncrease)game.EndGame.MedalCounter;
            // Waits at most 600 frames for the medal counter to read 100 %, so that a counter
            // which never finishes cannot hang the test.
            for (var frame = 0; frame < 600 && medal.TextUI.text != "100 %"; frame++)
            {
                Host.RunFrames(1);
            }
            medal.Skip();
            Host.RunSeconds(3f);
            Assert.Equal("50", medal.MetalCounter.TextUI.text);
            Assert.Equal("100 %", game.EndGame.MedalCounter.GetComponentInChildren<UnityEngine.UI.Text>().text);
            // The rewards are 12 from bonuses, 50 from the medal and 5 from the mark, 67 in total.
            // The crate check below expects exactly this sum.
            Assert.Equal(new[] { 12, 50, 5 }, new[] { game.EndGame.IGBCounter, game.EndGame.MedalCounter, game.EndGame.MarksCounter }.Select(c => c.MetalEarned));

            var metalBefore = game.Story.MetalAvailable;
            game.EndGame.Skip();
            Host.RunSeconds(1f);
            Assert.False(game.EndGame.ButtonPanel.activeSelf);
            Collect(game, Object.FindObjectsOfType<EndGameCrate>());
            // Collecting every crate adds 12 + 50 + 5 = 67 metal, both in memory and in the
            // metalCollected entry of the file. Only after that does the button panel show again.
            Assert.Equal(metalBefore + 67, game.Story.MetalAvailable);
            Assert.Equal(metalBefore + 67, (int)Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(Story.ProgressionFile))["metalCollected"].Number);
            Assert.True(game.EndGame.ButtonPanel.activeSelf);
            // Winning main_wall_2 stores GOLD under the w1d2 key.
            Assert.Equal("GOLD", game.Story.Progression["w1d2"].Str);

            Host.RunFrames(1);
            // The next level after main_wall_2 is main_wall_3, and it is played in the game scene.
            game.EndGame.PlayOrRetryButton.PlayNextLevel();
            Assert.Equal("main_wall_3", LevelSelector.SelectedLevel);
            Assert.Equal("game", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void NoNextLevelIsOfferedAfterANarrationOrTheLastLevel()
        {
            // main_wall_1 offers no next level. Neither does pipes_wall_2 with PIPES WALL
            // selected, so both hide the play-or-retry button after a win.
            var game = new GameScene("main_wall_1").Open();
            game.Spawns.Win = true;
            Host.RunFrames(2);
            game.EndGame.PlayOrRetryButton.SetWinOrLoss(true);
            Assert.False(game.EndGame.PlayOrRetryButton.gameObject.activeSelf);

            var last = new GameScene("pipes_wall_2");
            WallSelector.SelectedWall = "PIPES WALL";
            last.Open();
            last.EndGame.PlayOrRetryButton.SetWinOrLoss(true);
            Assert.False(last.EndGame.PlayOrRetryButton.gameObject.activeSelf);
        }

        [Fact]
        public void TheGameIsCompletedOnceByWinningTheLastLevelLeft()
        {
            // Every earlier level is already GOLD, which leaves pipes_wall_2 as the last level
            // still to win.
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"w1d1\": \"GOLD\", \"w1d2\": \"GOLD\", \"w1d3\": \"GOLD\", \"w2d1\": \"GOLD\"}");
            var completed = 0;
            for (var run = 0; run < 2; run++)
            {
                var game = new GameScene("pipes_wall_2");
                var completion = Build.Add<GameCompleted>(game.Root, "Completion");
                game.Open();
                // The handler is attached after Open on each of the two runs, and the counter is
                // shared, so a total of 1 shows the second win reported nothing.
                completion.OnGameCompleted += () => completed++;
                game.Spawns.Win = true;
                Host.RunFrames(2);
            }
            Assert.Equal(1, completed);
        }

        [Fact]
        public void TheEndScreenLinksBackToTheMenuOrTheGunFactory()
        {
            var game = new GameScene().Open();
            var link = Build.Child(game.Root, "Link").AddComponent<NavigationLink>();
            // The call loads the menu scene and sets the static flag that opens the gun factory
            // once the menu has loaded.
            link.LoadGunFactory();
            Assert.Equal(UI.Navigation.N_Menu, SceneManager.GetActiveScene().name);
            Assert.True(UI.Navigation.LoadGunFactoryOnMenuLoad);
        }
    }
}
