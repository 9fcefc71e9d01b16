/*
 * Checks which scene the init scene goes on to load. StartGame builds the loader, the navigation
 * and a number of WaitForMe objects, runs a frame, reports each loader ready, and returns the
 * scene name the sceneLoaded handler saw.
 */
using Common;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        /// <summary>The init scene as the example builds it; returns the scene the game loads.</summary>
        private static string StartGame(int loaders = 1)
        {
            string loaded = null;
            UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded = scene.name;
            SceneManager.LoadScene("init");
            SceneManager.sceneLoaded += onLoaded;
            new GameObject("GameLoader").AddComponent<GameLoader>();
            new GameObject("Navigation").AddComponent<Navigation>();
            var waiting = new WaitForMe[loaders];
            for (var i = 0; i < loaders; i++)
            {
                waiting[i] = new GameObject("Loader").AddComponent<WaitForMe>();
            }
            Host.RunFrames(1);
            foreach (var loader in waiting)
            {
                // Nothing may load before the last loader is ready. Each loader reports ready
                // twice, and the scene is still expected to wait for the rest.
                Assert.Null(loaded);
                loader.Ready();
                loader.Ready();
            }
            Host.RunFrames(1);
            SceneManager.sceneLoaded -= onLoaded;
            return loaded;
        }

        [Fact]
        public void TheFirstRunOpensTheFirstChapterAndLaterRunsTheMenu()
        {
            Assert.Equal("chapter0", StartGame());

            // Setting TUTO_FIRST_TIME makes the next start open the menu. After Reset the key
            // survives and the gun factory preference reads 0.
            PlayerPrefs.SetInt("TUTO_FIRST_TIME", 1);
            Assert.Equal(Navigation.N_Menu, StartGame());

            Host.Reset();
            Assert.True(PlayerPrefs.HasKey("TUTO_FIRST_TIME"));
            Assert.Equal(0, PlayerPrefs.GetInt(Navigation.N_GunFactory, 1));
        }

        [Fact]
        public void TheSceneLoadsOnlyOnceEveryLoaderIsReady()
        {
            Assert.Equal("chapter0", StartGame(3));
        }
    }
}
