using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Init.Story;
using UI.GunFactory;

namespace Player
{
    /// <summary>
    /// Each name is the key of its entry in the story's "upgrades".
    /// </summary>
    public enum Upgrade
    {
        MetalStorage,
        ResearchTeams,
        AcidBullet,
        PiercingBullet,
        DumDumBullet,
        ExplosiveBullet
    }

    /// <summary>
    /// Reads the upgrades of the story against the saved progression. An upgrade entry holds
    /// "fullName", "description", "values", "researchTimes" and either "metalPrices" or "gemPrices",
    /// one element per level. Level 0 is the starting level, so the first purchase costs the price
    /// at index 1 and an upgrade with 4 prices tops out at level 3.
    /// </summary>
    public class Upgrades
    {
        private readonly JSONObject _story;
        private readonly JSONObject _progression;

        public Upgrades(JSONObject story, JSONObject progression)
        {
            _story = story;
            _progression = progression;
        }

        public static IEnumerable<Upgrade> AllUpgrades
        {
            get { return Enum.GetValues(typeof(Upgrade)).Cast<Upgrade>(); }
        }

        public static int NbUpgrades
        {
            get { return AllUpgrades.Count(); }
        }

        public static string NameId(Upgrade upgrade)
        {
            return upgrade.ToString();
        }

        public static Upgrade FromId(string nameId)
        {
            return (Upgrade) Enum.Parse(typeof(Upgrade), nameId);
        }

        public string Name(Upgrade upgrade)
        {
            return Json(upgrade)["fullName"].Str;
        }

        public string Description(Upgrade upgrade)
        {
            return Json(upgrade)["description"].Str;
        }

        /// <summary>
        /// An upgrade missing from progression is at level 0.
        /// </summary>
        public int CurrentLevel(Upgrade upgrade)
        {
            var progress = StoryHelper.ProgressForItem(_progression, Json(upgrade));
            return progress == null ? 0 : (int) progress.Number;
        }

        /// <summary>
        /// The number of levels, the starting level included.
        /// </summary>
        public int MaxLevel(Upgrade upgrade)
        {
            return Prices(upgrade).Length;
        }

        public bool IsMaxLevel(Upgrade upgrade)
        {
            return CurrentLevel(upgrade) >= MaxLevel(upgrade) - 1;
        }

        public float CurrentValue(Upgrade upgrade)
        {
            return (float) Json(upgrade)["values"].Array[CurrentLevel(upgrade)].Number;
        }

        /// <summary>
        /// The price of the next level, or null once the upgrade is at its last level.
        /// </summary>
        public Price Cost(Upgrade upgrade)
        {
            if (IsMaxLevel(upgrade))
            {
                return null;
            }
            var currency = Json(upgrade).ContainsKey("metalPrices") ? Price.Type.Metal : Price.Type.Gems;
            return new Price((int) Prices(upgrade)[CurrentLevel(upgrade) + 1].Number, currency);
        }

        /// <summary>
        /// Seconds of research to reach the next level, 0 once the upgrade is at its last level.
        /// </summary>
        public int ResearchTime(Upgrade upgrade)
        {
            return IsMaxLevel(upgrade) ? 0 : (int) Json(upgrade)["researchTimes"].Array[CurrentLevel(upgrade) + 1].Number;
        }

        private JSONObject Json(Upgrade upgrade)
        {
            return StoryHelper.FindUpgrade(_story, upgrade);
        }

        private JSONArray Prices(Upgrade upgrade)
        {
            var json = Json(upgrade);
            return (json["metalPrices"] ?? json["gemPrices"]).Array;
        }
    }
}
