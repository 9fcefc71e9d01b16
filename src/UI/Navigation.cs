/*
 * Loads scenes and quits the application. LoadLevel shows an optional loading UI, saves
 * PlayerPrefs and stats, and resets the time scale; it may also swap a menu load for an unseen
 * narration scene. Menu entry points pass the page to land on through two PlayerPrefs flags, which
 * the menu scene reads once because each getter clears its flag. Every load of the game scene
 * resets the temporary stats.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Init.Story;
using Application = UnityEngine.Application;
using Common;

namespace UI {
    public class Navigation : MonoBehaviour {
        public static readonly string N_Game = "game";
        public static readonly string N_Menu = "main_menu";
        public static readonly string N_GunFactory = "openmenu_gunfactory";
        public static readonly string N_Tutorial = "level0";
        public static readonly string N_Weapons = "openmenu_weapons";

        public GameObject LoadingUI;

        public static Navigation Instance { get; private set; }

        void Awake() {
            Instance = this;
            SceneManager.sceneLoaded += OnLevelLoaded;
        }

        void OnDestroy() {
            SceneManager.sceneLoaded -= OnLevelLoaded;
        }

        public void OnLevelLoaded(Scene scene, LoadSceneMode mode) {
            if (scene.name == N_Game) {
                Debug.Log("RESET TEMP STATS");
                Init.Story.Stats.Instance.ResetTempStats();
            }
        }

        public void LoadGameLevel() {
            LoadLevel(N_Game);
        }

        public void Play() {
            LoadGameLevel();
        }

        public void LoadTutorial() {
            LoadLevel(N_Tutorial);
        }

        public void LoadMenu() {
            // Clearing both flags lands on the plain main menu even if an earlier step left one
            // set.
            LoadGunFactoryOnMenuLoad = false; 
            LoadWeaponsOnMenuLoad = false;
            LoadLevel(N_Menu);
        }

        public void LoadGunFactory() {
            // The weapons flag is left unchanged, so one set earlier, for example by a tutorial
            // step, still opens the weapons page.
            LoadGunFactoryOnMenuLoad = true;
            LoadLevel(N_Menu);
        }

        public void LoadWeapons() {
            LoadGunFactoryOnMenuLoad = true;
            LoadWeaponsOnMenuLoad = true;
            LoadLevel(N_Menu);
        }

        public void LoadLevel(string levelName) {
            // Uses the singleton's loading UI, so this works even when called on another
            // Navigation component.
            if (Instance.LoadingUI != null) {
                Instance.LoadingUI.SetActive(true);
            }
            PlayerPrefs.Save();

            //try show narration
            if (Init.Story.Story.Instance != null) {
                // The narration replaces only a menu load and is marked done here, so it plays
                // once. It is skipped in the LightAubonne2016 version.
                if (levelName == N_Menu && Init.Story.Story.NarrationScene != string.Empty && !Init.Story.Story.Instance.HasSeenNarration(Init.Story.Story.NarrationScene)) {
                    if (Init.GameMode.Version != Init.GameMode.Versions.LightAubonne2016) {
                        levelName = Init.Story.Story.NarrationScene;
                        Init.Story.Story.Instance.SetNarrationDone(Init.Story.Story.NarrationScene);
                    }
                }
            }

            Init.Story.Stats.Instance.Save();
            // Reset to 1 so a scene loaded from a paused or slowed state runs at normal speed.
            Time.timeScale = 1;
            SceneManager.LoadScene(levelName);
        }

        public void Quit() {
            PlayerPrefs.Save();
            Application.Quit();
        }

        public static bool LoadGunFactoryOnMenuLoad {
            get {
                var result = PlayerPrefs.GetInt(N_GunFactory, 0) == 1;
                // Reading clears the flag, so it applies to one menu load only.
                LoadGunFactoryOnMenuLoad = false;
                return result;
            }
            set {
                PlayerPrefs.SetInt(N_GunFactory, value ? 1 : 0);
            }
        }

        public static bool LoadWeaponsOnMenuLoad {
            get {
                var result = PlayerPrefs.GetInt(N_Weapons, 0) == 1;
                LoadWeaponsOnMenuLoad = false;
                return result;
            }
            set {
                PlayerPrefs.SetInt(N_Weapons, value ? 1 : 0);
            }
        }
    }
}
