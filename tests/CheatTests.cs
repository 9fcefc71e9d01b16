/*
 * Drives the cheat and debug features through the test host: words typed in the menu, keys pressed
 * in a game, screen taps, and edition or target flags on GameMode. Each test builds a MenuScene or
 * GameScene, adds the component under test through the setup callback or before Open, and then
 * checks story progression both in memory and in the saved progression file. GameMode is static,
 * so tests that change it put it back, either in a finally block or as their last step, and later
 * tests start from the standard build.
 */
using System.IO;
using Base;
using Common;
using DebugMode;
using Init;
using Init.Story;
using Player.BigGuns.Laser;
using UI.MainMenu;
using UI.MainMenu.DebugMode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CheatTests : GameTest
    {
        [Fact]
        public void TypingWinallInTheMenuUnlocksEveryLevel()
        {
            // The keyword is typed in two parts with a 1.5 second pause between them. The null
            // check below shows that a gap this long does not count as typing winall.
            var menu = new MenuScene(root => Build.Add<MainMenuCheats>(root, "Cheats")).Open();
            Host.Type("wina");
            Host.RunSeconds(1.5f);
            Host.Type("ll");
            Host.RunFrames(1);
            Assert.Null(menu.Story.Progression["w2d2"]);

            // The same word typed in one go is accepted, and one frame is enough for the cheat to
            // act and save.
            Host.Type("winall");
            Host.RunFrames(1);
            // The progression file is read from disk, not from the in-memory story, so this shows
            // the unlock was also saved. Every level in the story JSON must be GOLD, and the two
            // upgrade entries must reach 2.
            var saved = Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(Story.ProgressionFile));
            foreach (var level in StoryHelper.Levels(menu.Story.StoryJson()))
            {
                Assert.Equal("GOLD", saved[level.Obj["id"].Str].Str);
            }
            Assert.Equal(2, (int)saved["bg_laser"].Number);
            Assert.Equal(2, (int)saved["up_storage"].Number);
        }

        [Fact]
        public void DebugAndLockKeywordsAndTheBackupButton()
        {
            // Builds a BackupButton with its label and description Text children under the root of
            // a given scene. It is called again for the second menu because each MenuScene has its
            // own root.
            BackupButton Backup(MenuScene scene)
            {
                var button = Build.Add<BackupButton>(scene.Root, "Backup");
                button.ButtonText = Build.Add<Text>(button.gameObject, "Label");
                button.Description = Build.Add<Text>(button.gameObject, "Text");
                return button;
            }
            var menu = new MenuScene(root => Build.Add<MainMenuCheats>(root, "Cheats")).Open();
            var backup = Backup(menu);
            menu.Story.MetalAvailable = 100;
            menu.Story.Save();
            // Start and then one SwitchAction leave the label reading FROM BACKUP. The later
            // restore brings back 100 metal, so the state saved just above is the state being
            // kept.
            backup.Start();
            backup.SwitchAction();
            Assert.Equal("FROM BACKUP", backup.ButtonText.text);

            Host.Type("debug");
            Host.RunFrames(1);
            Assert.True(GameMode.IsDebugMode);
            Host.Type("lockall");
            Host.RunFrames(1);
            // lockall drops the metal to 0, which gives the restore something to undo.
            Assert.Equal(0, menu.Story.MetalAvailable);

            // This menu has no MainMenuCheats. The button is added before Open, so it wakes on
            // activation and must still find the backup written by the first menu.
            menu = new MenuScene();
            backup = Backup(menu);
            menu.Open();
            Assert.Equal("FROM BACKUP", backup.ButtonText.text);
            backup.SwitchAction();
            Host.RunFrames(1);
            // A fresh menu reads 100 metal back, which shows the restore was saved. HasBackup then
            // returns false, so one restore uses up the backup.
            Assert.Equal(100, new MenuScene().Open().Story.MetalAvailable);
            Assert.False(MainMenuCheats.HasBackup());
            // GoProd clears debug mode. That is the state checked here, and it is the state the
            // other tests expect.
            new DebugMenuAction().GoProd();
            Assert.False(GameMode.IsDebugMode);

            // Given the name enabled and the format {0}, ShowVariable writes the value into the
            // Text after one frame. Here that value is True.
            var variables = Build.Add<Text>(menu.Root, "Variables");
            var shown = variables.gameObject.AddComponent<ShowVariable>();
            shown.Target = variables.gameObject;
            shown.Format = "{0}";
            shown.VariableNames = new[] { "enabled" };
            Host.RunFrames(1);
            Assert.Equal("True", variables.text);
        }

        [Fact]
        public void GameKeysAndTheHiddenTapSequenceHelpTheTester()
        {
            // The progression lists bg_laser at 1 before the scene opens. The check below expects
            // the ship's current big gun to be a Laser whose rounds the 2 key sets to 150.
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"bg_laser\": 1}");
            var game = new GameScene();
            var cheat = Build.Add<GameCheat>(game.Root, "Cheat");
            game.Open();

            // The g key sets the final base health to 2.
            Host.PressKey("g");
            Host.RunFrames(1);
            Assert.Equal(2f, MainBase.FinalBaseHealth);
            Host.PressKey("2");
            Host.RunFrames(1);
            Assert.Equal(150, Assert.IsType<Laser>(game.Ship.CurrentBigGun).Rounds);

            // The first three taps of the sequence leave the wave unwon. The fourth tap, at the
            // other corner point, sets Spawns.Win, and one frame later the end game screen is
            // active.
            foreach (var tap in new[] { new Vector2(960f, 540f), new Vector2(960f, 540f), new Vector2(1728f, 972f) })
            {
                cheat.SendMessage("OnTap", new TapGesture { Position = tap });
            }
            Assert.False(game.Spawns.Win);
            cheat.SendMessage("OnTap", new TapGesture { Position = new Vector2(1728f, 108f) });
            Assert.True(game.Spawns.Win);
            Host.RunFrames(1);
            Assert.True(game.EndGame.gameObject.activeSelf);
        }

        [Fact]
        public void AnEditionUnlocksItsProgressionOnceAndFeaturesFollowTheBuild()
        {
            // Both flags are static, so the finally block puts back Standard and false even when
            // an assertion throws.
            GameMode.Version = GameMode.Versions.LightTelnero2016;
            GameMode.IsUnderground = true;
            try
            {
                var amazon = (GameObject)null;
                var weapons = (WeaponsTab)null;
                var tinted = (Selectable)null;
                var menu = new MenuScene(root =>
                {
                    amazon = Build.Add<AmazonUnderground.AmazonDisabled>(root, "Amazon").gameObject;
                    Build.Add<SpecificVersionProgression>(root, "Edition");
                    var button = Build.Add<Button>(root, "Tinted");
                    button.transition = Selectable.Transition.None;
                    // The target is PCConsole and the action is SpecificAction. The assertion
                    // below shows the feature switches the button from no transition to ColorTint.
                    var tint = button.gameObject.AddComponent<UI.TintTransitionFeature>();
                    tint.IfTargetIs = GameMode.TargetGroups.PCConsole;
                    tint.WhatToDo = SpecificFeature.Actions.SpecificAction;
                    tinted = button;
                });
                // Choosing the VULCAIN_GUN tab before Open makes that gun the selected big gun.
                weapons = new WeaponsTab(menu, "VULCAIN_GUN");
                menu.Open();

                Assert.False(amazon.activeSelf);
                Assert.Equal(Selectable.Transition.ColorTint, tinted.transition);
                // With the edition progression component, the menu stays in the init scene and the
                // saved up_storage reaches 2.
                Assert.Equal("init", SceneManager.GetActiveScene().name);
                var saved = Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(Story.ProgressionFile));
                Assert.Equal(2, (int)saved["up_storage"].Number);
                Assert.Equal(Player.BigGuns.ABigGun.BigGunType.VULCAIN_GUN, Player.BigGuns.ABigGun.SelectedBigGun);

                // A second menu with the same edition component leaves init. Its unlock is
                // therefore not applied a second time.
                menu = new MenuScene(root => Build.Add<SpecificVersionProgression>(root, "Edition"));
                new WeaponsTab(menu, "VULCAIN_GUN");
                menu.Open();
                Assert.NotEqual("init", SceneManager.GetActiveScene().name);
            }
            finally
            {
                GameMode.Version = GameMode.Versions.Standard;
                GameMode.IsUnderground = false;
            }
        }

        [Fact]
        public void AFeatureLeftOutOfATargetLeavesTheNavigationAroundIt()
        {
            // The root is a UI root and starts inactive, so every component below wakes together
            // on the single SetActive(true) that follows.
            var root = Build.Root("Menu", true);
            var left = Build.Add<Button>(root, "Left");
            var middle = Build.Add<Button>(root, "Middle");
            var right = Build.Add<Button>(root, "Right");
            // Builds the chain left, middle, right. Middle is deactivated for the PCConsole
            // target, and left's right link is then rewired to skip past it to right.
            left.navigation = new Navigation { selectOnRight = middle };
            middle.navigation = new Navigation { selectOnRight = right };
            var feature = middle.gameObject.AddComponent<SpecificTargetFeature>();
            feature.IfTargetIsIn = new[] { GameMode.TargetGroups.PCConsole };
            feature.WhatToDo = SpecificFeature.Actions.Deactivate;
            var debugOnly = Build.Add<DebugOnly>(root, "Debug");
            var icon = Build.Add<Image>(root, "DebugIcon").gameObject.AddComponent<ShowDebugIcon>();
            root.SetActive(true);
            Host.RunFrames(1);

            Assert.False(middle.gameObject.activeSelf);
            Assert.Equal(right, left.navigation.selectOnRight);
            Assert.False(debugOnly.gameObject.activeSelf);
            // The debug icon shows an empty fill while debug mode is off. A click turns debug mode
            // on, and the next line puts it back off for the other tests.
            Assert.Equal(0f, icon.GetComponent<Image>().fillAmount);
            icon.Click();
            Assert.True(GameMode.IsDebugMode);
            GameMode.IsDebugMode = false;
        }
    }
}
