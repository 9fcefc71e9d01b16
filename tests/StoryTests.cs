/*
 * Checks how the story and progression load, upgrade and save, and how they answer questions about
 * levels, medals, metal and narration. LoadStory adds an InGameStory and runs one frame so it
 * starts and reads its files. WriteData puts JSON into the data folder beforehand so that start
 * picks it up. Host.Reset between steps models a restart, after which only what was written to
 * disk remains.
 */
using System.IO;
using System.Linq;
using Base;
using Boomlagoon.JSON;
using Init;
using Init.Story;
using UI.GunFactory;
using UI.MainMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StoryTests : GameTest
    {
        /// <summary>The game scene's story, as the scene holds it, once it has started.</summary>
        private static InGameStory LoadStory()
        {
            var story = new GameObject("Story").AddComponent<InGameStory>();
            Host.RunFrames(1);
            return story;
        }

        private void WriteData(string file, string json)
        {
            File.WriteAllText(Path.Combine(DataPath, file), json);
        }

        [Fact]
        public void AFirstRunCreatesProgressionAndSavesItBeforeTheStoryLoads()
        {
            JSONObject savedWhenLoaded = null;
            // The handler reads the progression file at the moment StoryLoaded fires, so the
            // assertions below show the file was already saved by then.
            Story.StoryLoadedEvent onLoaded = () => savedWhenLoaded = JSONObject.Parse(File.ReadAllText(Story.ProgressionFile));
            Story.StoryLoaded += onLoaded;
            var story = LoadStory();
            Story.StoryLoaded -= onLoaded;

            Assert.True(story.IsStoryLoaded);
            // The shipped story has five levels. A new progression starts at version 1 with no
            // metal or kills and 10 gems.
            Assert.Equal(5, StoryHelper.Levels(story.StoryJson()).Length);
            Assert.Equal(1, savedWhenLoaded["version"].Number);
            Assert.Equal(0, savedWhenLoaded["metalCollected"].Number);
            Assert.Equal(0, savedWhenLoaded["enemiesKilled"].Number);
            Assert.Equal(10, savedWhenLoaded["gemsCollected"].Number);

            story.MetalAvailable = 120;
            story.Save();
            Host.Reset();
            // After the reset, only the saved file carries the 120 metal into the new story.
            Assert.Equal(120, LoadStory().MetalAvailable);
        }

        [Fact]
        public void APersistentStoryReplacesTheShippedOneAndDebugModeReadsTheStagingStory()
        {
            WriteData("story.json", "{\"version\": 3, \"challenges\": [], \"player\": {}}");
            // A story.json in the data folder replaces the shipped one, so its version 3 is what
            // the progression shows.
            Assert.Equal(3, LoadStory().Progression["version"].Number);

            Host.Reset();
            File.Delete(Story.ProgressionFile);
            GameMode.IsDebugMode = true;
            // With the progression file deleted and debug mode on, the story read has version 2.
            Assert.Equal(2, LoadStory().StoryJson()["version"].Number);

            Host.Reset();
            GameMode.IsDebugMode = false;
            // Leaving debug mode across a reset leaves no cheat file behind.
            Assert.False(File.Exists(GameMode.CheatFile()));
        }

        [Fact]
        public void AnOlderProgressionIsBroughtUpToTheStoryVersion()
        {
            WriteData(Story.ProgressionFileName, "{\"version\": 0, \"metalCollected\": 30, \"enemiesKilled\": 2, \"w1d1\": \"GOLD\"}");
            var story = LoadStory();

            // Loading a version 0 progression raises it to 1, adds 10 gems, keeps the 30 metal and
            // the gold medal on w1d1, and rewrites the file with gemsCollected.
            Assert.Equal(1, story.Progression["version"].Number);
            Assert.Equal(10, story.GemsAvailable);
            Assert.Equal(30, story.MetalAvailable);
            Assert.Equal(LevelSelector.Completion.GOLD, story.LevelCompletion(story.FindLevelById("w1d1")));
            Assert.Contains("gemsCollected", File.ReadAllText(Story.ProgressionFile));
        }

        [Fact]
        public void ALevelIsUnlockedOnceEveryRequiredLevelHasAMedal()
        {
            // Level a has an empty requirement and b has none. Level c names a and b, separated by
            // a semicolon and a comma, plus an id that matches no level.
            WriteData("story.json", "{\"challenges\": [" +
                                    "{\"id\": \"a\", \"levelfile\": \"la\", \"required\": \"\"}," +
                                    "{\"id\": \"b\", \"levelfile\": \"lb\"}," +
                                    "{\"id\": \"c\", \"levelfile\": \"lc\", \"required\": \"a; b,unknown\"}], \"player\": {}}");
            var story = LoadStory();
            var levels = StoryHelper.Levels(story.StoryJson()).ToArray();

            Assert.True(story.IsLevelUnlocked(levels[0]));
            Assert.True(story.IsLevelUnlocked(levels[1]));
            Assert.False(story.IsLevelUnlocked(levels[2]));
            story.Progression.Add("a", "BRONZE");
            // A medal on a alone leaves c locked. With b also holding a medal, c opens even though
            // the unknown id has none.
            Assert.False(story.IsLevelUnlocked(levels[2]));
            story.Progression.Add("b", "GOLD");
            Assert.True(story.IsLevelUnlocked(levels[2]));
        }

        [Fact]
        public void TheMedalFollowsTheFinalBaseHealth()
        {
            // Select is lazy, so each health is set just before its MedalForLevel call while
            // Assert.Equal enumerates. By these samples, above 90 gives gold, above 50 silver,
            // above 0 bronze, and 0 no medal.
            var medals = new[] { 91f, 90f, 51f, 50f, 1f, 0f }.Select(health =>
            {
                MainBase.FinalBaseHealth = health;
                return Story.MedalForLevel();
            });

            Assert.Equal(new[]
            {
                LevelSelector.Completion.GOLD, LevelSelector.Completion.SILVER, LevelSelector.Completion.SILVER,
                LevelSelector.Completion.BRONZE, LevelSelector.Completion.BRONZE, LevelSelector.Completion.INCOMPLETE
            }, medals);
        }

        [Fact]
        public void MetalIsCappedByTheMetalStorageUpgradeAndSpentWithGems()
        {
            var story = LoadStory();
            var metalUpdates = 0;
            story.MetalUpdated += () => metalUpdates++;

            story.MetalAvailable = 800;
            // Without the storage upgrade, 800 is cut to 500. With up_storage at 1 it is kept, and
            // MetalUpdated fires once per assignment.
            Assert.Equal(500, story.MetalAvailable);
            story.Progression.Add("up_storage", 1);
            story.MetalAvailable = 800;
            Assert.Equal(800, story.MetalAvailable);
            Assert.Equal(2, metalUpdates);

            story.SpendMoney(new Price(300, Price.Type.Metal));
            story.SpendMoney(new Price(4, Price.Type.Gems));
            // Spending 300 metal leaves 500 of 800, and spending 4 gems leaves 6 of the starting
            // 10.
            Assert.Equal(500, story.AvailableMoney(Price.Type.Metal));
            Assert.Equal(6, story.AvailableMoney(Price.Type.Gems));
        }

        [Fact]
        public void TheNarrationOfTheSelectedLevelIsShownOnceAndTheLastChapterOnceAllWallsAreDone()
        {
            var story = LoadStory();
            LevelSelector.SelectedLevel = "main_wall_1";
            story.SetNarrationScene();
            // main_wall_1 has the narration chapter1, which stays unseen until SetNarrationDone
            // marks it.
            Assert.Equal("chapter1", Story.NarrationScene);
            Assert.False(story.HasSeenNarration("chapter1"));
            story.SetNarrationDone("chapter1");
            Assert.True(story.HasSeenNarration("chapter1"));

            LevelSelector.SelectedLevel = "main_wall_2";
            story.SetNarrationScene();
            // main_wall_2 has no narration of its own, so the pending scene is empty.
            Assert.Equal(string.Empty, Story.NarrationScene);

            foreach (var level in StoryHelper.Levels(story.StoryJson()))
            {
                story.Progression.Add(level.Obj["id"].Str, "BRONZE");
            }
            story.SetNarrationScene();
            // Once every level has a medal, the final chapter9 narration is chosen.
            // DisableNarration then clears it.
            Assert.Equal("chapter9", Story.NarrationScene);
            Story.DisableNarration();
            Assert.Equal(string.Empty, Story.NarrationScene);
        }
    }
}
