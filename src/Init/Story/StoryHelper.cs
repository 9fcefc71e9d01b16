/*
 * Static helpers that read named sections from the story JSON and currency values from the
 * progression JSON. Story sections sit under challenges and under player's bigGuns,
 * specialAbilities, upgrades and dropChances, while currency lives in the progression's
 * metalCollected and gemsCollected entries.
 */
using System;
using System.Linq;
using Boomlagoon.JSON;
using Player;
using UnityEngine;

namespace Init.Story
{
    public class StoryHelper
    {
        /// <summary>
        /// Returns null when there is no progression or the object has no id; otherwise returns the
        /// progression value under that id.
        /// </summary>
        public static JSONValue ProgressForItem(JSONObject progression, JSONObject obj)
        {
            if (progression == null)
            {
                return null;
            }
            if (obj.ContainsKey("id"))
            {
                return progression[obj["id"].Str];
            }
            return null;
        }

        /// <summary>
        /// Looks the upgrade up by its name id in the player's upgrades object, returning null when
        /// no upgrade of that name is found.
        /// </summary>
        public static JSONObject FindUpgrade(JSONObject story, Upgrade upgradeType)
        {
            var nameId = global::Player.Upgrades.NameId(upgradeType);
            if (UpgradesJson(story) != null)
            {
                var upgrade = UpgradesJson(story)[nameId];
                if (upgrade != null)
                {
                    return upgrade.Obj;
                }
            }
            return null;
        }

        public static JSONArray Levels(JSONObject story)
        {
            return story.GetArray("challenges");
        }

        public static JSONObject Player(JSONObject story)
        {
            return story.GetObject("player");
        }

        public static JSONArray BigGunsJson(JSONObject story)
        {
            return Player(story)["bigGuns"].Array;
        }

        public static JSONArray SpecialAbilitiesJson(JSONObject story)
        {
            return Player(story)["specialAbilities"].Array;
        }

        public static JSONObject UpgradesJson(JSONObject story)
        {
            return Player(story)["upgrades"].Obj;
        }

        public static JSONObject DropChancesJson(JSONObject story)
        {
            return Player(story)["dropChances"].Obj;
        }

        public static void SetMetalAvailable(JSONObject story, JSONObject progression, int value)
        {
            var upgrades = new global::Player.Upgrades(story, progression);
            // Caps the stored metal at the current MetalStorage upgrade value. Example: with
            // storage 500, a value of 800 stores 500 and a value of 300 stores 300. The
            // metalCollected entry must already exist.
            progression["metalCollected"].Number = (int) Mathf.Min(upgrades.CurrentValue(global::Player.Upgrade.MetalStorage), value);
        }

        public static int MetalAvailable(JSONObject progression)
        {
            if (progression == null)
            {
                return 0;
            }
            return progression.ContainsKey("metalCollected") ? (int) progression["metalCollected"].Number : 0;
        }

        public static void SetGemsAvailable(JSONObject progression, int value)
        {
            progression["gemsCollected"].Number = value;
        }

        public static int GemsAvailable(JSONObject progression)
        {
            if (progression == null)
            {
                return 0;
            }
            // A missing gemsCollected entry reads as 10, matching the starting gems of a new
            // progression, while a null progression reads as 0.
            return progression.ContainsKey("gemsCollected") ? (int)progression["gemsCollected"].Number : 10;
        }
    }

}
