/*
 * Sends achievement progress to the Social API through a static instance that Awake sets. Report
 * sends at once, while AddToBatchReport queues the highest percentage per name. The queue is
 * flushed every ten seconds after a one-second delay, and once more on destroy. Ids come from the
 * AchievementIds array, and only AndroidId is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnlineServices
{
    public class AchievementsConnection : MonoBehaviour
    {
        [Serializable]
        public struct AchievementId
        {
            public Achievements.Names Name;
            public string AndroidId;
            public string IosId;
        }

        public AchievementId[] AchievementIds;

        /// <summary>
        /// Pending reports, with at most one entry per achievement name.
        /// </summary>
        private readonly Dictionary<Achievements.Names, double> _toReport = new Dictionary<Achievements.Names, double>();

        private static AchievementsConnection _instance;

        private void Awake()
        {
            _instance = this;
        }

        private void Start()
        {
            // Invoked by method name: first after 1 second, then every 10 seconds.
            InvokeRepeating("SendBatchReport", 1f, 10f);
        }

        private void OnDestroy()
        {
            SendBatchReport();
        }

        private string GetAchievementId(Achievements.Names achievementName)
        {
            // First throws when the array has no entry for the name.
            return AchievementIds.First(achievement => achievement.Name == achievementName).AndroidId;
        }

        public void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }

        public static void GetAchievementProgress()
        {
        }

        private void SendBatchReport()
        {
            foreach (KeyValuePair<Achievements.Names, double> pair in _toReport)
            {
                Report(pair.Key, pair.Value);
            }

            // Cleared after every entry is passed on, even if ReportById returned early because
            // the user was not signed in.
            _toReport.Clear();
        }

        public static void AddToBatchReport(Achievements.Names achievementName, double newPercentage = 100)
        {
            // Keeps the highest value: queuing 40 and then 25 leaves 40, and a later 60 replaces
            // it.
            if (!_instance._toReport.ContainsKey(achievementName))
            {
                _instance._toReport.Add(achievementName, newPercentage);
            }
            else if (_instance._toReport[achievementName] < newPercentage)
            {
                _instance._toReport[achievementName] = newPercentage;
            }
        }
        
        public static void Report(Achievements.Names achievementName, double newPercentage = 100)
        {
            // Static calls go through _instance, so an Awake must have run first.
            string achievementID = _instance.GetAchievementId(achievementName);
            _instance.ReportById(achievementID, newPercentage);
        }

        private void ReportById(string achievementId, double newPercentage)
        {
            if (!SocialServices.IsInitialized())
            {
                return;
            }
            
            try
            {
                // The result callback is ignored, and any exception thrown by the call is only
                // logged.
                Social.ReportProgress(achievementId, newPercentage, success => { });
            }
            catch (Exception exception)
            {
                Debug.Log("------ ReportScore - EXCEPTION : " + exception);
            }
        }
    }
}
