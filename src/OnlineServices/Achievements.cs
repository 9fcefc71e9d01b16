/*
 * Declares the achievement names shared by the reporting code, and subclasses such as
 * GameAchievements use Names to pick which achievement to report.
 */
using UnityEngine;

namespace OnlineServices
{
    public class Achievements : MonoBehaviour
    {
        /// <summary>
        /// AchievementsConnection maps each name to platform ids through its AchievementIds array,
        /// so reporting a name that has no entry there throws. None is the first value and the
        /// default for an unset field.
        /// </summary>
        public enum Names
        {
            None,
            Supershot,
            Tesla,
            Laser,
            Vulcain,
            AtomicNode,
            TimeFreeze,
            Jammer,
            Blast,
            Napalm,
            SecondWall,
            FirstKill,
            Seargent,
            Captain,
            Colonel,
            General,
            UpgradeMaster,
            FullPower,
            BigBecky,
            WorldSaver,
            AllGold,
            GhostKiller,
            Arachnophobic,
            CantTouchThis,
            SpiderSquasher,
            Marksman,
            Exterminator,
            BonusCollector,
            BackStabber,
            ProProtector,
            CarrerStart,
            GoodRecycler,
            Warlord,
            Chemist,
            Archer,
            Ram,
            DemolitionMan,
            HeavyWeapon,
            HighSkills,
            Mitosis,
            Fisherman,
            ShoppingAddict,
            Rewarded
        }
    }
}
