/*
 * Runs the achievement code inside test scenes. Kills recorded through Stats.Instance drive the
 * in-game achievement components, which put a notice in the tutorial panel and save to
 * PlayerPrefs; a display screen then rebuilds icons from a prefab. A second path loads definitions
 * and progress from JSON files in DataPath through AchievementManager. A third checks that the
 * online components report progress and scores to PlayGamesPlatform.Instance only while the player
 * is signed in. A fourth reads analytics events back as files under a folder named by an
 * environment variable. Stats accumulate across the steps of each fact, so the order of kills
 * inside a fact matters.
 */
using System;
using System.IO;
using System.Linq;
using DkAnalyticsSdk;
using Enemies;
using GooglePlayGames;
using Init.Story;
using OnlineServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AchievementTests : GameTest
    {
        [Fact]
        public void AKillEarnsTheFirstAchievementWhichTheScreenShowsAsDone()
        {
            // The listener is pointed at this panel, so an earned achievement's text ends up in
            // TopBoxPrompt, which the first assertion reads.
            var scene = Build.Root("Achievements");
            var panel = Build.Add<TutorialPanel>(scene, "Panel");
            panel.TopBoxPrompt = Build.Add<Text>(Build.Add<Animator>(panel.gameObject, "Top").gameObject, "Prompt");
            panel.TopBoxCharacterIcon = Build.Add<Image>(panel.gameObject, "Icon");
            panel.CenterBoxPrompt = Build.Add<Text>(Build.Add<Animator>(panel.gameObject, "Center").gameObject, "Prompt");
            Build.Add<YamchievementListener>(scene, "Listener").TutoPanel = panel;
            // This object carries the achievement components; it is cloned later as the display's
            // AchievementsPrefab, so both halves of the test see the same two achievements.
            var earned = Build.Child(scene, "Earned");
            var first = earned.AddComponent<AchKillOneEnemy>();
            first.Name = "First blood";
            first.Descr = "Kill an enemy";
            earned.AddComponent<AchSergeant>().Name = "Sergeant";
            // The scene is started and run for one frame so its components are live before the
            // kill is recorded.
            scene.SetActive(true);
            Host.RunFrames(1);

            // One Moskito kill completes "First blood". The panel joins name and description with
            // a newline, and the saved "Yamchievements" string then contains the name.
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Moskito, 0, 1f);
            Assert.Equal("First blood\nKill an enemy", panel.TopBoxPrompt.text);
            Assert.Contains("First blood", PlayerPrefs.GetString("Yamchievements", string.Empty));

            var icon = Build.Root("Icon", true);
            var view = icon.AddComponent<YamchievementIcon>();
            view.Title = Build.Add<Text>(icon, "Title");
            view.Descr = Build.Add<Text>(icon, "Descr");
            view.Progress = Build.Add<Text>(icon, "Progress");
            view.Metal = Build.Add<Text>(icon, "Metal");
            view.Icon = Build.Add<Image>(icon, "Image");
            // The two sprites get distinct names, so the sprite name asserted at the end shows
            // which state each icon chose.
            view.IconWhenCompleted = Build.Named<Sprite>("done");
            view.IconWhenLocked = Build.Named<Sprite>("locked");
            var screen = Build.Root("Screen", true);
            var display = screen.AddComponent<YamchievementDisplay>();
            // Host.Prefab turns the configured icon object into the template the display
            // instantiates for each achievement.
            display.DisplayPrefab = Host.Prefab(icon);
            display.Content = Build.Child(screen, "Content", true);
            display.Content.AddComponent<GridLayoutGroup>();
            display.NbIconPerLine = 2;
            display.AchievementsPrefab = Host.Prefab(UnityEngine.Object.Instantiate(earned));
            screen.SetActive(true);
            Host.RunFrames(1);

            // Icons come back in definition order. "First blood" shows 1/1 with the "done" sprite.
            // "Sergeant" shows 1/100 with the "locked" sprite, because the single kill counts
            // toward it without reaching its target.
            var icons = display.Content.GetComponentsInChildren<YamchievementIcon>();
            Assert.Equal(new[] { "1/1 done", "1/100 locked" }, icons.Select(i => i.Progress.text + " " + i.Icon.sprite.name));
        }

        [Fact]
        public void AchievementDefinitionsAndProgressComeFromThePersistentFolder()
        {
            // Every counter not under test is set to -1. Hunter uses only "enemies" and Medallist
            // only "medals".
            const string others = "\"moskitos\": -1, \"buzzkills\": -1, \"rhinos\": -1, \"ghostsharks\": -1, \"littlegirls\": -1, \"narvals\": -1," +
                " \"toktoks\": -1, \"spidermamas\": -1, \"twinbombs\": -1, \"bigbeckies\": -1, \"goldmedals\": -1, \"specialmun\": -1";
            File.WriteAllText(Path.Combine(DataPath, "achievements.json"),
                "{\"achievements\": [{\"id\": 1, \"name\": \"Hunter\", \"enemies\": 1, \"medals\": -1, " + others + "}," +
                " {\"id\": 2, \"name\": \"Medallist\", \"enemies\": -1, \"medals\": 0, " + others + "}]}");
            // Both ids start unearned; they match the ids in the definition file.
            File.WriteAllText(Path.Combine(DataPath, "achievementsProgress.json"), "{\"achievementsProgress\": [{\"id\": 1, \"success\": false}, {\"id\": 2, \"success\": false}]}");
            var scene = Build.Root("Game");
            // InGameStory is present because the Medallist check reads
            // InGameStory.Instance.Progression further down.
            Build.Add<InGameStory>(scene, "Story");
            scene.SetActive(true);
            Host.RunFrames(1);
            var manager = AchievementManager.Instance;
            manager.Init();
            OneAchievement earned = null;
            // The handler keeps only the most recent achievement, so each assertion sees the
            // latest one earned.
            manager.AchievementEarned += achievement => earned = achievement;

            // With "enemies" set to 1, the test expects the first Rhino kill to leave Hunter
            // unearned and the second to earn it.
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Rhino, 0, 1f);
            Assert.Null(earned);
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Rhino, 0, 1f);
            Assert.Equal("Hunter", earned.Name);
            Assert.True(earned.Success);
            // The in-memory progress object already records the success once the event has fired.
            Assert.Contains("\"success\":true", manager.AchievementsProgress.ToString());

            // The bronze medal is added first and a kill follows, because the assertion expects
            // Medallist to be earned on that kill.
            InGameStory.Instance.Progression.Add("w1d1", "BRONZE");
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Rhino, 0, 1f);
            Assert.Equal("Medallist", earned.Name);
        }

        /// <summary>
        /// Builds the online components. Each Achievements.Names value maps to the id "ach_" plus
        /// its name, and each Leaderboards.Names value to "board_" plus its name. Keys asserted
        /// later, such as "ach_Laser" or "board_TotalKills", follow from the enum names.
        /// </summary>
        private static GameObject OnlineScene()
        {
            var scene = Build.Root("Online");
            scene.AddComponent<AchievementsConnection>().AchievementIds = Enum.GetValues(typeof(Achievements.Names)).Cast<Achievements.Names>()
                .Select(name => new AchievementsConnection.AchievementId { Name = name, AndroidId = "ach_" + name }).ToArray();
            scene.AddComponent<LeaderboardsConnection>().LeaderboardIds = Enum.GetValues(typeof(Leaderboards.Names)).Cast<Leaderboards.Names>()
                .Select(name => new LeaderboardsConnection.LeaderboardId { Name = name, AndroidId = "board_" + name }).ToArray();
            scene.AddComponent<SocialServices>();
            scene.AddComponent<StatAchievements>();
            scene.AddComponent<GameAchievements>();
            return scene;
        }

        [Fact]
        public void ASignedInPlayersProgressReachesTheSocialPlatformAndNothingWhenSignInIsRefused()
        {
            // The kill is recorded before any online component exists; the TotalKills leaderboard
            // still receives 1 after startup.
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Rhino, 0, 1f);
            var scene = OnlineScene();
            var login = Build.Add<SocialLogin>(scene, "Login");
            login.LoginText = Build.Add<Text>(login.gameObject, "Login");
            login.AutoLogText = Build.Add<Text>(login.gameObject, "Auto");
            Build.Child(scene, "Scores").AddComponent<Leaderboards>();
            scene.AddComponent<StoryAchievements>();
            // bg_laser is present at level 0 and bg_tesla is absent. Startup is expected to report
            // ach_Laser at 100 and nothing for ach_Tesla.
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"bg_laser\": 0}");
            Build.Add<InGameStory>(scene, "Story");
            scene.SetActive(true);
            Host.RunFrames(1);
            var platform = PlayGamesPlatform.Instance;
            Assert.Contains(platform.ReportedProgress, p => p.Key == "ach_Laser" && p.Value == 100);
            Assert.DoesNotContain(platform.ReportedProgress, p => p.Key == "ach_Tesla");
            // Cleared so the following assertions see only reports made from here on.
            platform.ReportedProgress.Clear();

            Assert.True(Social.localUser.authenticated);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, long>("board_TotalKills", 1), platform.ReportedScores);
            Stats.Instance.AddHiddenJellyfishKill();
            // A hidden jellyfish kill reports ach_Fisherman with the value 1 and nothing else.
            Assert.Equal(new[] { "ach_Fisherman 1" }, platform.ReportedProgress.Select(p => p.Key + " " + p.Value));
            Stats.Instance.AddKill(Enemy.EnemiesTypes.Rhino, 0, 1f);
            // The test lets ten seconds pass before it expects ach_FirstKill at 100.
            Host.RunSeconds(10f);
            Assert.Contains(platform.ReportedProgress, p => p.Key == "ach_FirstKill" && p.Value == 100);

            // The player starts authenticated, so this click leaves the text at "LOGIN". The next
            // click is refused by the platform, and the text stays "LOGIN".
            login.OnLogButtonClick();
            Assert.Equal("LOGIN", login.LoginText.text);
            platform.RefuseSignIn = true;
            login.OnLogButtonClick();
            Assert.Equal("LOGIN", login.LoginText.text);
            var reported = platform.ReportedProgress.Count;
            Stats.Instance.AddHiddenJellyfishKill();
            // Once the player is not signed in, further stats produce no new progress reports.
            Assert.Equal(reported, platform.ReportedProgress.Count);
            // PlayGamesPlatform.Instance is a static instance, so the flag is reset for later
            // tests.
            platform.RefuseSignIn = false;
        }

        [Fact]
        public void AnalyticsEventsAreSentToTheAnalyticsServer()
        {
            var server = Path.Combine(DataPath, "www");
            // The variable points requests at a folder under DataPath; each request is read back
            // as a file under host and path.
            Environment.SetEnvironmentVariable(WWW.RootVariable, server);
            try
            {
                DkAnalytics.ProgressionEvent(DkAnalytics.ProgressionEventType.Completed, "main_wall_1", "end");
                Debug.LogWarning("Low memory");
                Debug.Log("Nothing to report");

                var folder = Path.Combine(server, "analytics.example", "api");
                // Single() requires exactly one file per event folder. Only the warning produces a
                // quality event; the plain Debug.Log adds no second file.
                var progression = Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "progression")).Single()));
                Assert.Equal("Completed", progression["progression_event_type"].Str);
                Assert.Equal("main_wall_1", progression["level_name"].Str);
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, progression["deviceId"].Str);
                var quality = Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "quality")).Single()));
                Assert.Equal("Warning", quality["quality_event_type"].Str);
                Assert.Equal("Low memory", quality["message"].Str);
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "sessions")));
            }
            finally
            {
                // Cleared in finally so later tests do not keep writing into this folder.
                Environment.SetEnvironmentVariable(WWW.RootVariable, null);
            }
        }
    }
}
