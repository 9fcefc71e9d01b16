/*
 * Stores the sound on/off choice in PlayerPrefs and applies it to AudioController. The object
 * survives scene loads, and a Toggle on it shows the muted state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu {
    public class SoundToggle : MonoBehaviour {
        public static bool SoundPref {
            // Stored as 1 or 0; a missing key counts as sound on.
            get { return PlayerPrefs.GetInt("AudioPref", 1) == 1; }
            set { PlayerPrefs.SetInt("AudioPref", value ? 1 : 0); }
        }

        void Awake() {
            DontDestroyOnLoad(gameObject);
            SetSound(SoundPref);
        }

        void Start() {
            Toggle selfToggle = GetComponent<Toggle>();
            if (selfToggle != null) {
                // Inverted because the toggle represents mute, not sound.
                selfToggle.isOn = !SoundPref;
            }
        }

        //Simplified for button
        public void SetMute(bool on) {
            SetSound(!on);
        }

        public void SetSound(bool on) {
            // The preference is saved even when no AudioController exists yet.
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist()) {
                AudioController.MuteSound(!on);
                AudioController.EnableMusic(on);
            }

            SoundPref = on;
        }
    }
}
