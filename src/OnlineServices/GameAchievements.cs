/*
 * Turns gameplay events into achievement reports. Start subscribes handlers to static events on
 * weapons, abilities, the boss, marks and game end, and OnDestroy removes them. Each handler
 * checks its own condition, such as an explosion that touches five or more enemies, and then calls
 * AchievementsConnection.Report, which sends at once instead of queuing. Most reports use the
 * default 100 percent, but the bonus collector reports partial progress.
 */
using System.Linq;
using Boss.Moskitor;
using Enemies;
using Init.Story;
using Marks;
using Player;
using Player.BigGuns;
using Player.Cannon.Bullets;
using Player.SpecialAbilities;
using Player.SpecialAbilities.NapalmShot;
using Player.SpecialAbilities.SuperFreeze;
using UnityEngine;

namespace OnlineServices
{
    public class GameAchievements : Achievements
    {
        private void Start()
        {
            NapalmCloud.OnNapalmCloudEnded += NapalmReporter;
            SuperFreeze.OnFreeze += TimeFreezeReporter;
            MarksGenerator.OnMarkDistribution += GameMarksReporter;
            WinOrLossController.OnGameEnded += GameEndReporter;
            ABigGun.OnBigGunCrateEarned += BigGunCrateEarnedReported;
            ASpecialAbility.OnAbilityCrateEarned += AbilityCrateEarnedReported;
            ExplosiveBullet.OnExplosion += ExplosionReport;
            DOTEffect.OnEnemyKilledByDOT += DamageOverTimeReport;
            PiercingBullet.OnShieldPierced += ShieldPiercedReport;
            DumDumBullet.OnEnemyKickedBack += DumDumReport;
        }

        private void OnDestroy()
        {
            // The events are static, so without unsubscribing they would keep calling handlers on
            // this destroyed object.
            if (NapalmCloud.OnNapalmCloudEnded != null) NapalmCloud.OnNapalmCloudEnded -= NapalmReporter;
            SuperFreeze.OnFreeze -= TimeFreezeReporter;
            MarksGenerator.OnMarkDistribution -= GameMarksReporter;
            WinOrLossController.OnGameEnded -= GameEndReporter;
            ABigGun.OnBigGunCrateEarned -= BigGunCrateEarnedReported;
            ASpecialAbility.OnAbilityCrateEarned -= AbilityCrateEarnedReported;
            ExplosiveBullet.OnExplosion -= ExplosionReport;
            DOTEffect.OnEnemyKilledByDOT -= DamageOverTimeReport;
            PiercingBullet.OnShieldPierced -= ShieldPiercedReport;
            DumDumBullet.OnEnemyKickedBack -= DumDumReport;
        }

        private void DumDumReport()
        {
            AchievementsConnection.Report(Names.Ram);
        }

        private void ShieldPiercedReport()
        {
            AchievementsConnection.Report(Names.Archer);
        }

        private void DamageOverTimeReport(string dotEffectName)
        {
            // Only the DOT effect named "Acid" counts, and other names are ignored.
            if (dotEffectName == "Acid")
            {
                AchievementsConnection.Report(Names.Chemist);
            }
        }

        private void ExplosionReport(int nbEnemiesTouched)
        {
            if (nbEnemiesTouched >= 5)
            {
                AchievementsConnection.Report(Names.DemolitionMan);
            }
        }

        private void BigGunCrateEarnedReported(ABigGun.BigGunType bigGunType)
        {
            AchievementsConnection.Report(Names.HeavyWeapon);
        }

        private void AbilityCrateEarnedReported(ASpecialAbility.SpecialAbilities abilityType)
        {
            AchievementsConnection.Report(Names.HighSkills);
        }

        private void NapalmReporter(System.Collections.Generic.Dictionary<Enemy.EnemiesTypes, int> affectedCount)
        {
            // The key check avoids a missing-key lookup when no SpiderBaby was hit, and 30 or more
            // reports SpiderSquasher.
            if (affectedCount.ContainsKey(Enemy.EnemiesTypes.SpiderBaby) && affectedCount[Enemy.EnemiesTypes.SpiderBaby] >= 30)
            {
                AchievementsConnection.Report(Names.SpiderSquasher);
            }
        }

        private void TimeFreezeReporter(Enemy[] frozenEnemies)
        {
            // SingleOrDefault gives null when no frozen enemy is a Moskitor, and it throws if more
            // than one is.
            Enemy enemy = frozenEnemies.SingleOrDefault(e => e.Type == Enemy.EnemiesTypes.Moskitor);
            Moskitor moskitor = enemy as Moskitor;
            // Reported only when the frozen Moskitor was attacking the wall; the as cast gives
            // null for an enemy of any other class.
            if (moskitor != null && moskitor.CurrentBehaviour == Boss.ABoss.State.AttackingWall)
            {
                AchievementsConnection.Report(Names.CantTouchThis);
            }
        }

        private void GameMarksReporter(int nbMarks)
        {
            if (nbMarks >= 10)
            {
                AchievementsConnection.Report(Names.Marksman);
            }
        }

        private void GameEndReporter()
        {
            System.Collections.Generic.Dictionary<string, int> gameBonuses = Stats.Instance.GetAllInGameBonusCount();
            // Sums every bonus count and scales it so that 10000 bonuses give 100 percent; 2500
            // bonuses report 25.
            double totalBonuses = gameBonuses.Sum(pair => pair.Value);
            AchievementsConnection.Report(Names.BonusCollector, 100*totalBonuses/10000);
        }
    }
}
