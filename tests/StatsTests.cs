/*
 * Checks the Stats singleton. Each count is kept for the current level and for all time, and
 * ResetTempStats clears only the level side. Save writes the all-time side, which ReadStatsFile
 * restores after Host.Reset. OnStatsUpdated reports each key with its before and after values for
 * both sides.
 */
using System.Collections.Generic;
using Enemies;
using Init.Story;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StatsTests : GameTest
    {
        private static Stats Stats => Stats.Instance;

        [Fact]
        public void CountsAreKeptForTheLevelAndAllTimeAndOnlyAllTimeIsSaved()
        {
            Stats.AddKill(Enemy.EnemiesTypes.Rhino, 2, 3f);
            Stats.AddKill(Enemy.EnemiesTypes.Rhino, 2, 3f);
            Stats.AddMetal(5);
            Stats.Save();
            Stats.ResetTempStats();

            // After the reset the level count is 0, while the two saved kills and the 5 metal
            // remain in the all-time totals.
            Assert.Equal(0, Stats.GetKillCount(true));
            Assert.Equal(2, Stats.GetKillCount());
            Assert.Equal(5, Stats.GetMetalCount());

            var updates = new List<string>();
            Stats.OnStatsUpdated += (key, previousTotal, newTotal, previousGame, newGame) =>
                updates.Add(key + " " + previousTotal + ">" + newTotal + " " + previousGame + ">" + newGame);
            Stats.AddKill(Enemy.EnemiesTypes.Rhino, 2, 3f);
            // A kill of a level-2 Rhino with damage 3 updates three keys in order: the typed kill,
            // the total kills and the damage. Each total rises from the earlier two kills by one
            // kill or by 3 damage.
            Assert.Equal(new[] { "Rhino2Killed 2>3 0>1", "EnemiesKilled 2>3 0>1", "DamageDealt 6>9 0>3" }, updates);

            Host.Reset();
            Stats.ReadStatsFile();
            // Reset drops the in-memory data. The file still holds only what Save wrote, two kills
            // and 6 damage, not the later third kill.
            Assert.Equal(2, Stats.GetKillCount(Enemy.EnemiesTypes.Rhino, 2, false));
            Assert.Equal(6, Stats.GetDamageCount(false));
        }

        [Fact]
        public void KillsOfATypeAddUpFromLevelZeroToTheFirstMissingLevel()
        {
            Stats.AddKill(Enemy.EnemiesTypes.Moskito, 1, 1f);
            // The type count adds levels from 0 upward and stops at the first level with no kills,
            // so a lone level-1 kill gives 0. After kills at levels 0 and 3, the sum covers levels
            // 0 and 1 and gives 2.
            Assert.Equal(0, Stats.GetKillCount(Enemy.EnemiesTypes.Moskito, true));
            Stats.AddKill(Enemy.EnemiesTypes.Moskito, 0, 1f);
            Stats.AddKill(Enemy.EnemiesTypes.Moskito, 3, 1f);
            Assert.Equal(2, Stats.GetKillCount(Enemy.EnemiesTypes.Moskito, true));
        }

        [Fact]
        public void AMissEndsTheHitStreakAndTheBestStreakIsKeptPerLevelAndAllTime()
        {
            Stats.AddHit();
            Stats.AddHit();
            Stats.AddHit();
            Stats.AddMiss();
            Stats.AddHit();
            // Three hits, a miss and one hit leave a streak of 1 and a best of 3. After the reset,
            // two hits make a level best of 2, while all time keeps 3 and six hits in total.
            Assert.Equal(1, Stats.GetCurrentStreak());
            Assert.Equal(3, Stats.GetMaxStreak(true));

            Stats.ResetTempStats();
            Stats.AddHit();
            Stats.AddHit();
            Assert.Equal(2, Stats.GetMaxStreak(true));
            Assert.Equal(3, Stats.GetMaxStreak(false));
            Assert.Equal(6, Stats.GetBulletHitCount(false));
        }

        [Fact]
        public void InGameBonusesCountTheirMetalForTheLevelOrAllTime()
        {
            Stats.AddInGameBonus("XFRAG", 10);
            Stats.AddInGameBonus("XFRAG", 10);
            // Two bonuses of 10 count as two for the level and 20 metal under their key. The reset
            // empties the level map, while all time keeps 20.
            Assert.Equal(2, Stats.GetInGameBonusCount("XFRAG", true));
            Assert.Equal(new Dictionary<string, int> { { "XFRAG", 20 } }, Stats.GetAllInGameBonusCount(true));

            Stats.ResetTempStats();
            Assert.Empty(Stats.GetAllInGameBonusCount());
            Assert.Equal(20, Stats.GetAllInGameBonusCount(false)["XFRAG"]);
        }

        [Fact]
        public void EnemyBehavioursCountUnderTheKeysTheAchievementsRead()
        {
            var keys = new List<string>();
            Stats.OnStatsUpdated += (key, previousTotal, newTotal, previousGame, newGame) => keys.Add(key);
            Stats.AddGreenCellDuplication();
            Stats.AddHiddenJellyfishKill();
            Assert.Equal(new[] { "GreenCellDuplications", "HiddenJellyfishKillsKey" }, keys);
        }
    }
}
