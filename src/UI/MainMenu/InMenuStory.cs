/*
 * Main-menu front end for the story and progression data: it reads the story file, sets up one
 * wall dot and level panel per entry in Dots, tracks the chosen wall and level, and edits
 * Progression for purchases, unlocks and debug cheats. Start has to run Restart before the dots
 * are prepared, because PrepareDot reads levels and completion from the loaded story. Each method
 * that changes Progression or currency ends with Save, so every change is persisted on its own.
 * UpgradeBought and UpgradeUpdated start with empty handlers, so they can be raised without a null
 * check.
 */
using System;
using System.Linq;
using Boomlagoon.JSON;
using Init;
using Init.Story;
using Player;
using Player.BigGuns;
using Player.SpecialAbilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Common;
using UI.GunFactory;
using Debug = UnityEngine.Debug;

namespace UI.MainMenu
{
    public class InMenuStory : Init.Story.Story
    {
        /// <summary>
        /// One entry per wall, and each dot's GameObject name is the wall key used to look up its
        /// levels.
        /// </summary>
        public WallSelector[] Dots;

        [HideInInspector]
        public int ActiveLevel;
        [HideInInspector]
        public string ActiveWall;

        public ToggleGroup LevelToggles;
        public ToggleGroup WallToggles;

        public Animator LevelPanelAnimator;
        public Animator DefendButtonAnimator;

        /// <summary>
        /// Holds whichever instance ran Awake most recently.
        /// </summary>
        public static InMenuStory Instance { get; private set; }

        public event Action<Upgrade> UpgradeBought = a => { };
        public event Action<Upgrade> UpgradeUpdated = a => { };


        protected void Awake()
        {
            base.Awake();
            Instance = this;
        }

        protected void Start()
        {
            Restart();
            PrepareWallSelectionDots();
        }

        /// <summary>
        /// Reruns the base Start and rereads the story file, so it can be called again to reload
        /// state. It also clears any wall selection and hides the level panel and the defend
        /// button.
        /// </summary>
        public void Restart()
        {
            base.Start();

            ReadStoryFile();

            // Reset wall selection
            UnselectWall();
        }

        private void PrepareWallSelectionDots()
        {
            foreach (WallSelector dot in Dots)
            {
                PrepareDot(dot);
            }
        }

        /// <summary>
        /// Null slots in Dots are skipped. The selection handler is attached before the level
        /// check, so a dot that gets hidden stays subscribed.
        /// </summary>
        private void PrepareDot(WallSelector dot)
        {
            if (dot == null)
            {
                return;
            }

            dot.OnWallSelected += WallSelected;

            var levels = GetOrderedLevelsForWall(dot.name);
            // A wall with no levels hides both its dot and its level panel and gets no further
            // setup.
            if (!levels.Any())
            {
                dot.LevelSelectionPanel.gameObject.SetActive(false);
                dot.gameObject.SetActive(false);
                return;
            }

            JSONObject first = levels.First().Obj;
            // A locked first level only hides the dot, and its panel and completion are still
            // built below.
            if (!IsLevelUnlocked(first))
            {
                dot.gameObject.SetActive(false);
            }

            // Any medal counts as complete. For example, 5 levels with 2 at BRONZE or better give
            // SetCompletionPercentage(2, 5), and the new-wall arrow shows only when the count is
            // 0.
            int totalLevels = levels.Count();
            int levelsComplete = 0;
            foreach (var c in levels)
            {
                levelsComplete += LevelCompletion(c.Obj) == LevelSelector.Completion.INCOMPLETE ? 0 : 1;
            }

            bool newWall = levelsComplete == 0;


            dot.NewWallArrow.SetActive(newWall);

            dot.SetCompletionPercentage(levelsComplete, totalLevels);

            // Icons follow the order returned by GetOrderedLevelsForWall, and CreateSelection
            // leaves the panel deactivated.
            dot.LevelSelectionPanel.CreateSelection(levels, this);
            dot.Scene = Navigation.N_Game;
            dot.Init();
        }

        /// <summary>
        /// The id is stored only while a level toggle is on, so turning the last toggle off keeps
        /// the previous ActiveLevel.
        /// </summary>
        public void LevelSelected(int levelId)
        {
            if (LevelToggles.AnyTogglesOn())
            {
                ActiveLevel = levelId;
            }
        }

        /// <summary>
        /// The selected argument is not read. The toggle group state alone decides whether the wall
        /// is shown as chosen or cleared.
        /// </summary>
        public void WallSelected(string wallName, bool selected)
        {
            if (WallToggles.AnyTogglesOn())
            {
                LevelPanelAnimator.SetBool("Visible", true);
                ActiveWall = wallName;
                DefendButtonAnimator.SetBool("Visible", true);
            }
            else
            {
                UnselectWall();
            }
        }

        public void UnselectWall()
        {
            ActiveWall = string.Empty;
            LevelPanelAnimator.SetBool("Visible", false);
            DefendButtonAnimator.SetBool("Visible", false);
        }

        /// <summary>
        /// Returns false with nothing spent if the upgrade is not in the story or the balance in
        /// that currency is below the price. On success it spends the money and raises
        /// UpgradeBought, but it does not change Progression itself.
        /// </summary>
        public bool BuyUpgrade(Upgrade upgradeId, Price price)
        {
            var upgrade = StoryHelper.FindUpgrade(_story, upgradeId);

            // Check if the selection is correct
            if (upgrade == null)
            {
                return false;
            }

            // Check if we can buy it
            double money = AvailableMoney(price.Currency);
            if (money < price.Value)
            {
                return false;
            }

            // Buy
            SpendMoney(price);

            UpgradeBought(upgradeId);

            Save();
            return true;
        }

        /// <summary>
        /// Only deducts the gems and leaves progression untouched. An unknown upgrade or too few
        /// gems changes nothing and gives no signal back.
        /// </summary>
        public void BuyTimeSkip(Upgrade upgradeId, int gemPrice)
        {
            var upgrade = StoryHelper.FindUpgrade(_story, upgradeId);

            // Check if the selection is correct
            if (upgrade == null || GemsAvailable < gemPrice)
            {
                return;
            }

            GemsAvailable -= gemPrice;

            Save();
        }

        /// <summary>
        /// Raises the stored level of an upgrade by one. An item not yet in Progression is first
        /// added at 0, so its first unlock leaves it at 1. Bullet ids are also passed to the truck
        /// dropper.
        /// </summary>
        public void Unlock(Upgrade upgrade)
        {

            // Get the upgrade
            string upgradeId = Upgrades.NameId(upgrade);
            var upgradeData = StoryHelper.FindUpgrade(_story, upgrade);

            // If it is a new element we have to add it to the progression file.
            if (!IsUnlocked(upgradeData))
            {
                if (upgradeId.EndsWith("Bullet"))
                {
                    Player.SpecialDrops.TruckDropper.JustBoughtBullet = upgradeId;
                }
                
                Progression.Add(upgradeData["id"].Str, 0d);
            }

            // Increase the current level
            StoryHelper.ProgressForItem(Progression, upgradeData).Number++;

            // If the player is already in the gun shop, refresh it.
            if (IsStoryLoaded)
            {
                RaiseStoryUpdatedEvent();
            }

            // UpgradeUpdated is raised whether or not the story event fired above.
            UpgradeUpdated(upgrade);

            Save();
        }

        /// <summary>
        /// Marks every story level as GOLD, storing the enum name as a string, which is the same
        /// form the cheat methods write.
        /// </summary>
        public void UnlockAllLevels()
        {
            JSONArray levels = StoryHelper.Levels(_story);

            foreach (var level in levels)
            {
                Progression.Add(level.Obj["id"].Str, LevelSelector.Completion.GOLD.ToString());
            }
            Save();
        }

        /// <summary>
        /// Sets every big gun's progression number to 2.
        /// </summary>
        public void UnlockAllGuns()
        {
            JSONArray guns = StoryHelper.BigGunsJson(_story);

            foreach (var gun in guns)
            {
                JSONObject json = gun.Obj;
                string key = json["id"].Str;

                Progression.Add(key, 2d);
            }

            Save();
        }

        /// <summary>
        /// Sets every special ability's progression number to 3.
        /// </summary>
        public void UnlockAllSa()
        {
            JSONArray values = StoryHelper.SpecialAbilitiesJson(_story);

            foreach (var sa in values)
            {
                JSONObject json = sa.Obj;
                string key = json["id"].Str;

                Progression.Add(key, 3d);
            }

            Save();
        }

        /// <summary>
        /// The level count is the length of metalPrices, or of gemPrices when metalPrices is
        /// absent. The stored value is count - 1, so 4 prices give level 3, and upgrades with one
        /// price or fewer are not written.
        /// </summary>
        public void UnlockMaxUpgrades()
        {
            var upgrades = StoryHelper.UpgradesJson(_story);

            foreach (var upgrade in upgrades)
            {
                var id = upgrade.Value.Obj["id"].Str;

                var metalPrices = upgrade.Value.Obj["metalPrices"];
                int maxUpgrade = 0;
                if (metalPrices == null)
                {
                    var gemPrices = upgrade.Value.Obj["gemPrices"];
                    maxUpgrade = gemPrices.Array.Count();
                }
                else
                {
                    maxUpgrade = metalPrices.Array.Count();
                }

                if (maxUpgrade - 1 > 0)
                {
                    Progression.Add(id, maxUpgrade - 1);
                }
            }

            Save();
        }

        /// <summary>
        /// Sets all upgrades to a specific level.
        /// If the level is negative, it will count the number of levels and substract it from the index.
        /// So if the level is -1, it will give all max upgrades, if it's -2 it will give all pre-upgrades, etc.
        /// Positive indices for no upgrades (0), 1 upgrade (1), etc.
        /// </summary>
        /// <param name="level">The level to which to set the upgrades.</param>
        public void UnlockAllUpgrades(int level)
        {
            var upgrades = StoryHelper.UpgradesJson(_story);

            foreach (var upgrade in upgrades)
            {
                var id = upgrade.Value.Obj["id"].Str;

                var metalPrices = upgrade.Value.Obj["metalPrices"];
                int maxUpgrade = 0;
                if (metalPrices == null)
                {
                    var gemPrices = upgrade.Value.Obj["gemPrices"];
                    maxUpgrade = gemPrices.Array.Count();
                }
                else
                {
                    maxUpgrade = metalPrices.Array.Count();
                }

                // With 4 prices: level 2 stores 2, level 4 is out of range and skipped, level -1
                // stores 3, level -2 stores 2, and level -5 is skipped.
                if (level >= 0 && level < maxUpgrade)
                {
                    Progression.Add(id, level);
                    Debug.Log("Setting " + upgrade + " to " + level);
                }
                else if (level < 0 && maxUpgrade + level >= 0)
                {
                    Progression.Add(id, maxUpgrade + level);
                    Debug.Log("Setting " + upgrade + " to " + (maxUpgrade + level));
                }
            }

            Save();
        }

        /// <summary>
        /// Removes only upgrade entries, so level, gun, ability and currency entries stay in
        /// Progression.
        /// </summary>
        public void LockAllUpgrades()
        {
            var upgrades = StoryHelper.UpgradesJson(_story);
            foreach (var upgrade in upgrades)
            {
                var id = upgrade.Value.Obj["id"].Str;

                // if it exists, remove it
                if (Progression.Any(p => p.Key == id))
                {
                    Progression.Remove(id);
                }
            }
            Save();
        }

        /// <summary>
        /// Replaces the whole progression record with three counters. Every level, upgrade, gun and
        /// ability entry is dropped, and gems restart at 10.
        /// </summary>
        public void LockAll()
        {
            // this is to make sure that no weird values of selected ability and gun cause problems before having bought a weapon
            Player.SpecialAbilities.ASpecialAbility.SelectedSpecialAbility = Player.SpecialAbilities.ASpecialAbility.SpecialAbilities.NOTHING;
            Player.BigGuns.ABigGun.SelectedBigGun = Player.BigGuns.ABigGun.BigGunType.NOTHING;

            Progression = new JSONObject
            {
                {"metalCollected", 0d},
                {"gemsCollected", 10d},
                {"enemiesKilled", 0d}
            };
            Save();
        }

        /// <summary>
        /// Uses the level file stored in LevelSelector.SelectedLevel. If several story levels share
        /// that file the last match wins, and a file with no match changes nothing.
        /// </summary>
        public void CheatCurrentLevelCompletion(LevelSelector.Completion completion)
        {
            string levelFile = LevelSelector.SelectedLevel;

            JSONObject level = null;
            JSONArray allLevels = StoryHelper.Levels(_story);
            foreach (var currentLevel in allLevels)
            {
                if (currentLevel.Obj["levelfile"].Str == levelFile)
                {
                    level = currentLevel.Obj;
                }
            }

            if (level == null)
            {
                return;
            }

            // An existing entry is overwritten in place, and a missing one is added with the enum
            // name as its string value.
            var p = Progression[level["id"].Str];
            if (p == null)
            {
                Progression.Add(level["id"].Str, completion.ToString());
            }
            else
            {
                p.Str = completion.ToString();
            }

            Save();
        }

        /// <summary>
        /// Finds the selected level the same way, then writes the completion to every level whose
        /// wall field equals that level's wall.
        /// </summary>
        public void CheatCurrentWallCompletion(LevelSelector.Completion completion)
        {
            string levelFile = LevelSelector.SelectedLevel;

            JSONObject level = null;
            JSONArray allLevels = StoryHelper.Levels(_story);
            foreach (var currentLevel in allLevels)
            {
                if (currentLevel.Obj["levelfile"].Str == levelFile)
                {
                    level = currentLevel.Obj;
                }
            }

            if (level == null)
            {
                return;
            }

            string wall = level.GetString("wall");
            foreach (var currentLevel in allLevels)
            {
                if (currentLevel.Obj.GetString("wall") == wall)
                {
                    var p = Progression[currentLevel.Obj["id"].Str];
                    if (p == null)
                    {
                        Progression.Add(currentLevel.Obj["id"].Str, completion.ToString());
                    }
                    else
                    {
                        p.Str = completion.ToString();
                    }
                }
            }

            Save();
        }
    }
}
