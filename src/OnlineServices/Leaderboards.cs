/*
 * At start, when the social user is authenticated, posts the kill count and the metal count to
 * their leaderboards, plus the value of GetMetalCount(true) to the per-game board. Otherwise it
 * posts nothing.
 */
using Init.Story;
using UnityEngine;

namespace OnlineServices
{
    public class Leaderboards : MonoBehaviour
    {
        public enum Names
        {
            TotalKills,
            MetalCollected,
            MetalCollectedPerGame
        }

        private void Start()
        {
            if (!SocialServices.IsInitialized())
            {
                return;
            }

            LeaderboardsConnection.ReportScore(Names.TotalKills, Stats.Instance.GetKillCount());
            LeaderboardsConnection.ReportScore(Names.MetalCollected, Stats.Instance.GetMetalCount());
            LeaderboardsConnection.ReportScore(Names.MetalCollectedPerGame, Stats.Instance.GetMetalCount(true));
        }
    }
}
