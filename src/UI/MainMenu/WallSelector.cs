/*
 * One selectable wall in level selection. Its toggle opens or closes the level panel. When the
 * toggle is on, it stores the wall name (its GameObject name), the scene and the background
 * texture name in PlayerPrefs for later scenes, then notifies OnWallSelected. It also fills a
 * completion gauge.
 */
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu {
    public class WallSelector : MonoBehaviour {
        public delegate void WallSelectedEvent(string wallName, bool selected);
        public WallSelectedEvent OnWallSelected;

        public Texture2D LevelBackground;
        public GameObject NewWallArrow;

        [HideInInspector]
        public string Scene;

        public LevelSelectionPanel LevelSelectionPanel;
        public Toggle LeToggle;
        public Image WallImage;
        public Image CompletionGauge;

        public static string SelectedWall {
            get {
                return PlayerPrefs.GetString(
                    "SelectedWall",
                    global::Init.GameMode.Version == global::Init.GameMode.Versions.LightAubonne2016 ? "MAIN GATE" : "MAIN WALL");
            }
            set {
                PlayerPrefs.SetString("SelectedWall", value);
            }
        }

        public static string LevelBackgroundTexture {
            get {
                return PlayerPrefs.GetString("LevelBackgroundTexture", string.Empty);
            }
            set {
                PlayerPrefs.SetString("LevelBackgroundTexture", value);
            }
        }

        public static string SelectedScene {
            get {
                return PlayerPrefs.GetString("SelectedScene", string.Empty);
            }
            set {
                PlayerPrefs.SetString("SelectedScene", value);
            }
        }

        public void Init() {
            // Compares against the GameObject name, the same value that is stored on selection.
            LeToggle.isOn = SelectedWall == name;
        }

        public void OnSelectionChanged() {
            var selected = LeToggle.isOn;
            LevelSelectionPanel.gameObject.SetActive(selected);
            if (selected) {
                SelectedWall = name;
                SelectedScene = Scene;
                LevelBackgroundTexture = LevelBackground.name;
                LevelSelectionPanel.UpdateText(name);

            }

            if (OnWallSelected != null) {
                // Listeners are called on both selection and deselection, with the second argument
                // telling which.
                OnWallSelected(gameObject.name, selected);
            }
        }

        public void SetCompletionPercentage(float current, float total) {
            // Divides by total minus one, so current 9 of total 11 gives 0.9. Any result strictly
            // between 0.9 and 0.999 is held at 0.9, so the gauge shows full only at the very end:
            // 19 of 21 gives 0.95, which is displayed as 0.9.
            CompletionGauge.fillAmount = (current/ (total-1));
            if (CompletionGauge.fillAmount > 0.9f && CompletionGauge.fillAmount < 0.999f)
                CompletionGauge.fillAmount = 0.9f;
        }
    }
}
