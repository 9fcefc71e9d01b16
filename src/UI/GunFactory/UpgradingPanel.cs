/*
 * Shows the progress of an upgrade in research, bound to one PersistantTimer at a time. Each
 * RemainingTimeUpdated redraws the status label, the countdown, the gauge and the button. Once the
 * remaining time reaches zero or less, every element switches to its ready form. Reinit drops the
 * previous timer's subscription before binding the new one, and OnDisable unsubscribes.
 */
using Common;
using GameFramework.Timers;
using Player;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GunFactory
{
    public class UpgradingPanel : MonoBehaviour
    {
        public Text UpgradeText;
        public Text RemainingTimerText;
        public Image Gauge;
        public Image GaugeBorder;
        public Text ButtonInstallText;
        public Text ButtonInstallNowText;
        public Text ButtonCostText;
        public Image ButtonIcon;

        private PersistantTimer _timer;
        private int _totalTime;
        
        public void Reinit(PersistantTimer timer, int totalTime)
        {
            DeregisterTimer();
            
            _timer = timer;
            _totalTime = totalTime;
            
            // Draws immediately instead of waiting for the timer's first update.
            OnRemainingTimeChanged(timer.RemainingTime);
            _timer.RemainingTimeUpdated += OnRemainingTimeChanged;
        }

        /// <summary>
        /// Enabling the panel again does not resubscribe, so Reinit must be called after each
        /// re-enable.
        /// </summary>
        private void OnDisable()
        {
            DeregisterTimer();
        }

        private void DeregisterTimer()
        {
            if (_timer == null)
            {
                return;
            }

            _timer.RemainingTimeUpdated -= OnRemainingTimeChanged;
        }

        private void OnRemainingTimeChanged(float remainingTime)
        {
            UpdateUpgradeText(remainingTime);
            UpdateTimerText(remainingTime);
            UpdateTimerGauge(remainingTime, _totalTime);
            UpdateButtonText(remainingTime);
        }

        private void UpdateUpgradeText(float remainingTime)
        {
            if (remainingTime <= 0)
            {
                UpgradeText.text = "READY";
            }
            else
            {
                UpgradeText.text = "UPGRADING...";
            }
        }

        private void UpdateTimerText(float remainingTime)
        {
            // Rounding up keeps a value such as 0.2 visible as one second, instead of showing an
            // empty countdown before the time has actually run out.
            var remainingTimeInteger = (int) Mathf.Ceil(remainingTime);

            if (remainingTimeInteger <= 0)
            {
                RemainingTimerText.text = string.Empty;
                return;
            }

            var time = new TimeHelper(remainingTimeInteger);
            // Shows days, hours, minutes and seconds as two-digit fields separated by colons.
            RemainingTimerText.text = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", time.Days, time.Hours, time.Minutes, time.Seconds);
        }

        private void UpdateButtonText(float remainingTime)
        {
            if (remainingTime <= 0)
            {
                ButtonInstallText.enabled = true;
                ButtonInstallNowText.enabled = false;
                ButtonCostText.enabled = false;
                ButtonIcon.enabled = false;
            }
            else
            {
                // The price is taken from the timer's current remaining time, using the same
                // formula as the confirm popup.
                var cost = UiUpgrades.CostToSkip(_timer.RemainingTime);
                
                ButtonInstallText.enabled = false;
                ButtonInstallNowText.enabled = true;
                ButtonCostText.text = string.Empty + cost;
                ButtonCostText.enabled = true;
                ButtonIcon.enabled = true;
            }
        }
        
        
        private void UpdateTimerGauge(float remainingTime, int totalTime)
        {
            if (remainingTime <= 0)
            {
                GaugeBorder.enabled = false;
                Gauge.enabled = false;
            }
            else
            {
                GaugeBorder.enabled = true;
                Gauge.enabled = true;

                // The fill is the elapsed fraction; for example, a total of 100 with 25 remaining
                // gives 0.75. totalTime should be positive.
                Gauge.fillAmount = 1f - remainingTime / totalTime;
            }
        }
    }
}
