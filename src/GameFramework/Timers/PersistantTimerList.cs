/*
 * Keeps named countdown timers whose end dates survive restarts by storing them in PlayerPrefs as
 * UTC tick counts under a prefixed key. CreateAllTimers must come first, because the other methods
 * look timers up by name and throw on an unknown one. LoadAllTimers restores the saved end dates,
 * and Update then polls the timers every frame. The _triggered set, which starting, cancelling and
 * loading clear, keeps TimerTriggered to one raise per run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameFramework.Timers
{
    /// <summary>
    /// Named persistent timers. A running timer's end date is kept in PlayerPrefs until it is
    /// cancelled, so loading the timers again, after a scene load or a restart, finds it running or
    /// ended. TimerTriggered is raised once for each time a timer is found ended.
    /// </summary>
    public class PersistantTimerList : MonoBehaviour
    {
        private const string KeyPrefix = "PersistantTimer_";

        public event Action<string> TimerTriggered = name => { };

        private readonly Dictionary<string, PersistantTimer> _timers = new Dictionary<string, PersistantTimer>();
        private readonly HashSet<string> _triggered = new HashSet<string>();

        public void CreateAllTimers(string[] names)
        {
            foreach (var name in names)
            {
                // Creating a name again replaces its timer with one that is not running until the
                // next load.
                _timers[name] = new PersistantTimer(name);
            }
        }

        public void LoadAllTimers()
        {
            foreach (var timer in _timers.Values)
            {
                var saved = PlayerPrefs.GetString(KeyPrefix + timer.Name, string.Empty);
                // A missing key gives the empty default, which means not running.
                timer.EndDate = saved == string.Empty ? (DateTime?) null : new DateTime(long.Parse(saved, CultureInfo.InvariantCulture), DateTimeKind.Utc);
                // A timer that ended while the game was closed triggers again after loading.
                _triggered.Remove(timer.Name);
            }
            CheckTimers();
        }

        public void StartTimer(string name, int seconds)
        {
            var timer = _timers[name];
            timer.EndDate = DateTime.UtcNow.AddSeconds(seconds);
            _triggered.Remove(name);
            PlayerPrefs.SetString(KeyPrefix + name, timer.EndDate.Value.Ticks.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }

        public void CancelTimer(string name)
        {
            _timers[name].EndDate = null;
            _triggered.Remove(name);
            PlayerPrefs.DeleteKey(KeyPrefix + name);
            PlayerPrefs.Save();
        }

        public PersistantTimer Get(string name)
        {
            return _timers[name];
        }

        private void Update()
        {
            CheckTimers();
        }

        private void CheckTimers()
        {
            // Iterating over a copy lets TimerTriggered handlers add timers without breaking the
            // loop.
            foreach (var timer in new List<PersistantTimer>(_timers.Values))
            {
                if (!timer.IsRunning || _triggered.Contains(timer.Name))
                {
                    continue;
                }
                // Listeners get the remaining seconds each frame until the timer triggers.
                timer.Refresh();
                if (timer.RemainingTime <= 0f)
                {
                    _triggered.Add(timer.Name);
                    TimerTriggered(timer.Name);
                }
            }
        }
    }
}
