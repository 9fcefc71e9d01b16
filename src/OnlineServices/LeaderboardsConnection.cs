/*
 * Posts scores to leaderboards through the Social API using a static instance that Awake sets.
 * ReportScore looks up the AndroidId for a name in LeaderboardIds and sends only when the local
 * user is authenticated, logging the callback result and any exception.
 */
using System;
using System.Linq;
using UnityEngine;

namespace OnlineServices
{
    public class LeaderboardsConnection : MonoBehaviour
    {
        [Serializable]
        public struct LeaderboardId
        {
            public Leaderboards.Names Name;
            public string AndroidId;
            public string IosId;
        }

        public LeaderboardId[] LeaderboardIds;
        
        private static LeaderboardsConnection _instance;

        private void Awake()
        {
            _instance = this;
        }

        private string GetLeaderboardId(Leaderboards.Names leaderboardName)
        {
            // First throws when the array has no entry for the name.
            return LeaderboardIds.First(leaderboard => leaderboard.Name == leaderboardName).AndroidId;
        }

        public void ShowLeaderboardUI()
        {
            Social.ShowLeaderboardUI();
        }

        /// <summary>
        /// Needs an Awake to have run, because otherwise _instance is null.
        /// </summary>
        public static void ReportScore(Leaderboards.Names leaderboardName, long score)
        {
            string leaderboardId = _instance.GetLeaderboardId(leaderboardName);
            _instance.ReportScoreById(leaderboardId, score);
        }

        private void ReportScoreById(string leaderboardID, long score)
        {
            if (SocialServices.IsInitialized())
            {
                try
                {
                    // The callback only logs success or failure together with the score and the
                    // leaderboard id.
                    Social.ReportScore(score, leaderboardID, success =>
                    {
                        Debug.Log((success ? "Successfully posted " : "Error while postiong ") + "score " +
                                  score + " for leaderboard " + leaderboardID);
                    });
                }
                catch (Exception exception)
                {
                    Debug.Log("------ ReportScore - EXCEPTION : " + exception);
                }
            }
        }
    }
}
