/*
 * Turns game statistics into achievement progress, sent through AchievementsConnection as a
 * percentage of each target. Start subscribes CheckReportFromStat to the stats singleton's update
 * event and reports metal progress once, and OnDestroy removes the handler. Every stat update
 * first goes through the bonus, mark and enemy helpers, whatever its key, and then through a
 * switch on a few exact keys. Most reports divide the running total by a target, so the value is
 * not capped at 100. The only state kept between updates is the GhostShark kill streak.
 */
namespace OnlineServices {
    
    public class StatAchievements : Achievements {

        /// <summary>
        /// Counts GhostShark kill updates since the last BulletMiss. Once GhostKiller has been
        /// reported, it is parked far below the threshold.
        /// </summary>
        private int _ghostSharkStreak;
        
        private void Start() {
            
            Init.Story.Stats.Instance.OnStatsUpdated += CheckReportFromStat;
            // Metal progress is reported only here, once per Start, and not on later stat updates.
            MetalReport();
        }

        private void OnDestroy() {
            
            // The stats singleton may already be gone when this object is destroyed, so the
            // unsubscribe is skipped in that case.
            if (Init.Story.Stats.Instance != null) {
                Init.Story.Stats.Instance.OnStatsUpdated -= CheckReportFromStat;
            }
        }

        void MetalReport() {
            // With 250 metal this reports 25 for CarrerStart, 2.5 for GoodRecycler and 0.25 for
            // Warlord.
            double metalCount = Init.Story.Stats.Instance.GetMetalCount(false);
            
            AchievementsConnection.Report(Names.CarrerStart, 100.0 * metalCount / 1000.0);
            AchievementsConnection.Report(Names.GoodRecycler, 100.0 * metalCount / 10000.0);
            AchievementsConnection.Report(Names.Warlord, 100.0 * metalCount / 100000.0);
        }

        void CheckReportFromStat(string statKey, int previousTotalValue, int newTotalValue, int previousGameValue, int newGameValue) {

            // These three helpers see every key and filter it themselves, so a key can feed both a
            // helper and a switch case.
            ReportInGameBonusAchievements(statKey, newTotalValue);
            ReportMarkRelatedAchievements(statKey, newTotalValue);
            ReportSpecificEnemyAchievements(statKey);

            switch (statKey) {

                case "EnemiesKilled":
                    ReportKillRelated(newTotalValue);
                    break;

                case "HiddenJellyfishKillsKey":
                    AchievementsConnection.Report(Names.Fisherman, 100.0 * newTotalValue / 100.0);
                    break;
                
                case "GreenCellDuplications":
                    AchievementsConnection.Report(Names.Mitosis, 100.0 * newTotalValue / 100.0);
                    break;
                
                case "GunFacOpened":
                    AchievementsConnection.Report(Names.ShoppingAddict, 100.0 * newTotalValue / 10.0);
                    break;
            }
        }

        private void ReportInGameBonusAchievements(string statKey, int newTotalValue) {

            // A key counts only if it has both the "IGB_" prefix and the "BOUNCEKILL" suffix. This
            // path queues with AddToBatchReport instead of calling Report.
            bool isIGB = statKey.StartsWith("IGB_");

            if (isIGB && statKey.EndsWith("BOUNCEKILL")) {
                AchievementsConnection.AddToBatchReport(Names.BackStabber, 100.0 * newTotalValue / 1000.0);
            }
        }

        private void ReportMarkRelatedAchievements(string statKey, int newTotalValue) {

            bool isMark = statKey.StartsWith("Mark_");

            // A key such as "Mark_Exterminator" with a total of 3 reports 30 percent of a target
            // of 10.
            if (isMark && statKey.EndsWith("Arachnophobic")) {
                AchievementsConnection.Report(Names.Arachnophobic, 100.0 * newTotalValue / 10.0);
            }

            if (isMark && statKey.EndsWith("Exterminator")) {
                AchievementsConnection.Report(Names.Exterminator, 100.0 * newTotalValue / 10.0);
            }

            if (isMark && statKey.EndsWith("Pro Protector")) {
                AchievementsConnection.Report(Names.ProProtector, 100.0 * newTotalValue / 5.0);
            }
        }

        private void ReportSpecificEnemyAchievements(string statKey) {

            // A missed bullet breaks the GhostShark streak.
            if (statKey == "BulletMiss")
            {
                _ghostSharkStreak = 0;
            }

            // The prefix test matches per-type kill keys, which begin with the enemy type's enum
            // name. "EnemiesKilled" also ends in "Killed", but it matches neither prefix.
            bool isKill = statKey.EndsWith("Killed");

            if (isKill) {
                if (statKey.StartsWith(Enemies.Enemy.EnemiesTypes.BigBecky.ToString()))
                {
                    AchievementsConnection.Report(Names.BigBecky, 100);
                }
                if (statKey.StartsWith(Enemies.Enemy.EnemiesTypes.GhostShark.ToString()))
                {
                    _ghostSharkStreak++;
                }
            }

            // On the tenth counted GhostShark kill this reports once. The large negative value
            // keeps the check from firing again until a BulletMiss sets the streak back to 0.
            if (_ghostSharkStreak >= 10)
            {
                AchievementsConnection.Report(Names.GhostKiller, 100);
                _ghostSharkStreak = -1000000;
            }
        }

        private void ReportKillRelated(int newTotalKills) {

            // Any positive total reports FirstKill as complete.
            if (newTotalKills > 0) {
                AchievementsConnection.AddToBatchReport(Names.FirstKill, 100.0);
            }

            // With 500 total kills these queue 50, 5, 1 and 0.5 for the four ranks.
            AchievementsConnection.AddToBatchReport(Names.Seargent, 100.0 * newTotalKills / 1000.0);
            AchievementsConnection.AddToBatchReport(Names.Captain, 100.0 * newTotalKills / 10000.0);
            AchievementsConnection.AddToBatchReport(Names.Colonel, 100.0 * newTotalKills / 50000.0);
            AchievementsConnection.AddToBatchReport(Names.General, 100.0 * newTotalKills / 100000.0);
        }
    }
}
