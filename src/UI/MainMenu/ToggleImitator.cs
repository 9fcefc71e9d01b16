/*
 * Keeps this object's Toggle matching OtherToggle. The state is copied once in Start and again on
 * every OnOtherToggleSelected call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu {
    [RequireComponent(typeof(Toggle))]
    public class ToggleImitator : MonoBehaviour {
        public Toggle OtherToggle;

        private Toggle _toggle;

        private void Start() {
            _toggle = GetComponent<Toggle>();
            _toggle.isOn = OtherToggle.isOn;
        }

        /// <summary>
        /// Bind this callback to the OtherToggle.onValueChanged UnityEngine.UI.Toggle.ToggleEvent
        /// </summary>
        public void OnOtherToggleSelected() {
            // The callback can fire before Start has run, so the Toggle is fetched here too.
            if (_toggle == null)
                _toggle = GetComponent<Toggle>();
            
            _toggle.isOn = OtherToggle.isOn;
        }
    }
}
