/*
 * Covers the in-game pause, the sound toggle alongside the screen shake, and the experimental menu
 * that reads levels from a server. Each test builds only the components it needs, on Build roots
 * or on a GameScene or MenuScene. It then advances Host frames or seconds so their Update methods
 * run. The experimental test points WWW at a local folder through an environment variable and
 * clears it in a finally block, so later tests see no server root.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using UI.ExperimentalMenu;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PauseTests : GameTest
    {
        [Fact]
        public void PausingFreezesTimeAndTheShipAndResumingRestoresThem()
        {
            var game = new GameScene();
            var pause = Build.Add<Pause>(game.Root, "Pause");
            pause.PausePanel = (RectTransform)Build.Child(game.Root, "PausePanel", true).transform;
            pause.MainPanel = (RectTransform)Build.Child(game.Root, "MainPanel", true).transform;
            game.Open();

            Host.PressKey(KeyCode.Escape);
            Host.RunFrames(1);
            // Escape is expected to set timeScale to 0, swap the main panel for the pause panel
            // and deactivate the ship handle. Time.time then stays fixed across ten frames.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.PausePanel.gameObject.activeSelf);
            Assert.False(pause.MainPanel.gameObject.activeSelf);
            Assert.False(SpaceShipHandleActive(game));
            var time = Time.time;
            Host.RunFrames(10);
            Assert.Equal(time, Time.time);

            // Calling SetPause(true) and then SetPause(false) is expected to leave time stopped.
            // Only ContinueClicked restores timeScale 1, the ship handle and the main panel.
            pause.SetPause(true);
            pause.SetPause(false);
            Assert.Equal(0f, Time.timeScale);
            pause.ContinueClicked();
            Assert.Equal(1f, Time.timeScale);
            Assert.True(SpaceShipHandleActive(game));
            Assert.True(pause.MainPanel.gameObject.activeSelf);
        }

        /// <summary>
        /// Passing true to GetComponentInChildren lets the handle be found while its object is
        /// inactive during the pause.
        /// </summary>
        private static bool SpaceShipHandleActive(GameScene game) => game.Ship.GetComponentInChildren<Player.SpaceShipHandle>(true).gameObject.activeSelf;

        [Fact]
        public void TheSoundSettingIsKeptAndAppliedAndTheScreenShakeDiesDown()
        {
            var root = Build.Root("Menu", true);
            root.AddComponent<AudioController>();
            var toggle = Build.Add<Toggle>(root, "Sound");
            var sound = toggle.gameObject.AddComponent<SoundToggle>();
            var shake = Build.Add<ScreenShake>(root, "Camera");
            root.SetActive(true);
            Host.RunFrames(1);
            // After one frame the toggle starts off in a fresh test.
            Assert.False(toggle.isOn);

            // Muting clears the saved preference, mutes sound and disables music in
            // AudioController. Unmuting clears SoundMuted again.
            sound.SetMute(true);
            Assert.False(SoundToggle.SoundPref);
            Assert.True(AudioController.SoundMuted);
            Assert.False(AudioController.MusicEnabled);
            sound.SetMute(false);
            Assert.False(AudioController.SoundMuted);

            shake.AddStress(1f);
            Host.RunFrames(1);
            Assert.NotEqual(Vector3.zero, shake.transform.position);
            // A stress of 1 moves the camera on the next frame and has fully died down after 1.1
            // seconds, leaving position and rotation at rest.
            Host.RunSeconds(1.1f);
            Assert.Equal(Vector3.zero, shake.transform.position);
            Assert.Equal(Quaternion.identity, shake.transform.rotation);
        }

        [Fact]
        public void TheExperimentalMenuListsTheLevelsTheServerHasAndPlaysTheWavesOfTheOneChosen()
        {
            var server = Path.Combine(DataPath, "www");
            Directory.CreateDirectory(Path.Combine(server, "levels-api.example"));
            // The index lists swarm before ambush, and only swarm gets a wave file, which is the
            // level the test then plays.
            File.WriteAllText(Path.Combine(server, "levels-api.example", "index"), "swarm,ambush");
            File.WriteAllText(Path.Combine(server, "levels-api.example", "swarm"), "[{\"enemy\": \"Rhino\", \"start\": 0, \"end\": 1, \"quantity\": 3}]");
            Environment.SetEnvironmentVariable(WWW.RootVariable, server);
            try
            {
                var menu = new MenuScene();
                var list = Build.Child(menu.Root, "Experimental", true).AddComponent<ExperimentalMenu>();
                var items = Enumerable.Range(0, 3).Select(i =>
                {
                    var item = Build.Add<Text>(list.gameObject, "Item" + i).gameObject.AddComponent<ExperimentalLevelItem>();
                    item.Navigator = menu.Navigation;
                    return item;
                }).ToArray();
                menu.Open();

                list.LoadLevels();
                // Three items exist for two levels, so only two are active, and they show the
                // names sorted as ambush then swarm.
                Assert.Equal(new[] { "ambush", "swarm" }, items.Where(i => i.gameObject.activeSelf).Select(i => i.GetComponent<Text>().text));
                // Clicking the second item selects swarm, stores the generic experimental level id
                // in LevelSelector, and moves to the game scene.
                items[1].SendMessage("OnClick");
                Assert.Equal("swarm", ExperimentalMenu.SelectedLevel);
                Assert.Equal("experimental", LevelSelector.SelectedLevel);
                Assert.Equal(UI.Navigation.N_Game, SceneManager.GetActiveScene().name);

                var game = new GameScene(LevelSelector.SelectedLevel).Open();
                // The wave file asks for three Rhinos between 0 and 1 second, so after 1.5 seconds
                // all three are alive and of that type.
                Host.RunSeconds(1.5f);
                Assert.Equal(3, game.LivingEnemies.Count());
                Assert.All(game.LivingEnemies, enemy => Assert.Equal(Enemies.Enemy.EnemiesTypes.Rhino, enemy.Type));
            }
            finally
            {
                Environment.SetEnvironmentVariable(WWW.RootVariable, null);
            }
        }
    }
}
