/*
 * Gives static access to the last instance to run Awake, so every static method needs such an
 * instance. InitFull sets the full value; SetValue redraws the fill as the current value divided
 * by that full value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame
{
    public class BossGaugeUpdater : MonoBehaviour
    {
        private static BossGaugeUpdater _instance;

        public GameObject UIPanel;
        public Image GaugeImage;

        private float _valueWhenFull;
        private const float ValueWhenEmpty = 0.0f;

        private float _currentValue;

        private void Awake()
        {
            _instance = this;
            // The panel starts hidden until Show is called.
            Hide();
        }

        public static void Hide()
        {
            _instance.UIPanel.SetActive(false);
        }

        public static void Show()
        {
            _instance.UIPanel.SetActive(true);
        }

        public static void InitFull(float value)
        {
            _instance._valueWhenFull = value;
            _instance._currentValue = value;
        }

        public static void SetValue(float value)
        {
            _instance._currentValue = value;
            _instance.UpdateUi();
        }

        private void UpdateUi()
        {
            // For example, a full value of 200 and a current value of 50 gives a fill of 0.25; a
            // negative current value clamps to 0. InitFull must run first, so the full value is
            // known.
            var valueRatio = _currentValue / _valueWhenFull;
            valueRatio = Mathf.Clamp01(valueRatio);

            GaugeImage.fillAmount = valueRatio;
        }
    }
}
