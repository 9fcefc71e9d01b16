/*
 * Holds the game's story definition and the player's progression as JSON and answers questions
 * about them. Awake publishes the component as Instance. ReadStoryFile must run before the
 * lookups, because they read _story and Progression. ReadStoryFile parses the story from
 * persistent data or from built-in default text, then loads or creates the progression, migrates
 * it with ProgressionVersion, saves it and raises StoryLoaded. Level lookups, unlock and medal
 * checks, currency and narration flags all build on those two objects, and narration and purchase
 * flags are kept in PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Init.Story
{
    public class Story : MonoBehaviour
    {
        public const string ProgressionFileName = "progression.json";
        public delegate void StoryLoadedEvent();

        /// <summary>
        /// Both static events start with an empty handler, so StoryLoaded() and StoryUpdated() can
        /// be invoked with no subscribers and need no null check.
        /// </summary>
        public static event StoryLoadedEvent StoryLoaded = () => { };

        public delegate void StoryUpdatedEvent();

        public static event StoryUpdatedEvent StoryUpdated = () => { };

        /// <summary>
        /// Raised by the MetalAvailable and GemsAvailable setters, and so also by SpendMoney.
        /// </summary>
        public event Action MetalUpdated = () => { };
        public event Action GemsUpdated = () => { };


        public static Story Instance { get; private set; }
        /// <summary>
        /// Player progression: a version, metalCollected, enemiesKilled and gemsCollected, plus
        /// entries keyed by story item ids; an entry's presence means unlocked, and a level's
        /// string value encodes its completion.
        /// </summary>
        public Boomlagoon.JSON.JSONObject Progression;

        protected Boomlagoon.JSON.JSONObject _story;
        public bool IsStoryLoaded { get; private set; }

        /// <summary>
        /// Full path of the progression file in Unity's persistent data folder; ReadStoryFile reads
        /// it and Save writes it.
        /// </summary>
        public static string ProgressionFile
        {
            get { return Application.persistentDataPath + "/" + ProgressionFileName; }
        }

        protected void Awake()
        {
            Instance = this;
        }

        protected void Start()
        {
            IsStoryLoaded = false;
        }

        public Boomlagoon.JSON.JSONObject StoryJson()
        {
            return _story;
        }

        protected void RaiseStoryUpdatedEvent()
        {
            StoryUpdated();
        }

        /// <summary>
        /// The progression is loaded, migrated and saved before IsStoryLoaded is set and
        /// StoryLoaded is raised, so listeners always see a complete state.
        /// </summary>
        protected void ReadStoryFile()
        {
            // Debug mode reads the staging story, and a file of that name in persistent data takes
            // precedence over the built-in default text.
            string storyFileName = (GameMode.IsDebugMode ? "story_staging.json" : "story.json");
            string storyFilePath = Application.persistentDataPath + "/" + storyFileName;

            if (File.Exists(storyFilePath))
            {
                _story = Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(storyFilePath));
            }
            else
            {
                _story = Boomlagoon.JSON.JSONObject.Parse(Common.Default.getJSONStory(GameMode.IsDebugMode));
            }

            // A story without a version field counts as version 1, and the same value seeds a new
            // progression.
            int version = (_story.ContainsKey("version") ? (int)_story["version"].Number : 1);

            try
            {
                // Any exception here, such as a missing file on first run, falls back to a fresh
                // progression with 0 metal, 0 kills and 10 gems.
                Progression = Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(ProgressionFile));
            }
            catch (Exception)
            {
                Progression = new Boomlagoon.JSON.JSONObject
                {
                    {"version", version},
                    {"metalCollected", 0},
                    {"enemiesKilled", 0},
                    {"gemsCollected", 10}
                };
            }

            // Runs after either branch, so both a loaded and a fresh progression are brought in
            // line with the story version before they are saved.
            new ProgressionVersion(_story).CheckAndUpdate(Progression, version);

            Save();

            IsStoryLoaded = true;
            StoryLoaded();
        }

        /// <summary>
        /// True when the progression holds any entry under the object's id, whatever its value.
        /// </summary>
        public bool IsUnlocked(Boomlagoon.JSON.JSONObject obj)
        {
            return Progression[obj["id"].Str] != null;
        }

        /// <summary>
        /// A level's progression entry is a string that LevelSelector.Parse turns into a number
        /// cast to Completion; when there is no entry the number is 0.
        /// </summary>
        public UI.MainMenu.LevelSelector.Completion LevelCompletion(Boomlagoon.JSON.JSONObject level)
        {
            var levelProgress = Progression[level["id"].Str];
            return (UI.MainMenu.LevelSelector.Completion) (levelProgress != null ? UI.MainMenu.LevelSelector.Parse(levelProgress.Str) : 0);
        }

        /// <summary>
        /// Also flushes PlayerPrefs, so the narration and purchase flags set elsewhere in this
        /// class reach disk as well.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(ProgressionFile, Progression.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns the first level whose levelfile equals the name, or null when none does.
        /// </summary>
        public Boomlagoon.JSON.JSONObject FindLevel(string levelfileName)
        {
            var levels = StoryHelper.Levels(_story);
            var level = levels.FirstOrDefault(x => x.Obj["levelfile"].Str == levelfileName);
            return level != null ? level.Obj : null;
        }

        public Boomlagoon.JSON.JSONObject FindLevelById(string id)
        {
            var levels = StoryHelper.Levels(_story);
            var level = levels.FirstOrDefault(x => x.Obj["id"].Str == id);
            return level != null ? level.Obj : null;
        }

        /// <summary>
        /// Stores the selected level's narration name, or an empty string, in PlayerPrefs. Once
        /// every original wall is completed, chapter9 replaces it until that chapter has been
        /// marked as seen.
        /// </summary>
        public void SetNarrationScene()
        {
            var level = FindLevel(UI.MainMenu.LevelSelector.SelectedLevel);
            NarrationScene = level.ContainsKey("narration") ? level["narration"].Str : string.Empty;
            if (HasCompletedAllOriginalWalls() && !HasSeenNarration("chapter9"))
            {
                NarrationScene = "chapter9";
            }
        }

        public static void DisableNarration()
        {
            NarrationScene = string.Empty;
        }

        /// <summary>
        /// Orders the selected wall's levels by day, skips up to the selected level and takes the
        /// one after it. Example: with days 1, 2 and 3 and the day-2 level selected, the result is
        /// the day-3 level. The result is null when the selected level is last or not on this wall,
        /// and also when the next level has unmet requirements.
        /// </summary>
        public Boomlagoon.JSON.JSONObject FindNextLevel()
        {
            var orderedLevels = GetOrderedLevelsForWall(UI.MainMenu.WallSelector.SelectedWall);
            var nextLevel = orderedLevels.SkipWhile(x => x.Obj["levelfile"].Str != UI.MainMenu.LevelSelector.SelectedLevel).ElementAtOrDefault(1);

            if (nextLevel == null)
            {
                return null;
            }
            if (!nextLevel.Obj.ContainsKey("required") || nextLevel.Obj["required"].Str == string.Empty)
            {
                return nextLevel.Obj;
            }
            return (IsLevelUnlocked(nextLevel)) ? nextLevel.Obj : null;
        }

        public bool IsLevelUnlocked(Boomlagoon.JSON.JSONValue level)
        {
            if (!level.Obj.ContainsKey("required") || level.Obj["required"].Str == string.Empty)
            {
                return true;
            }
            // Ids may be separated by semicolons, commas or spaces. An id that matches no level is
            // skipped rather than blocking.
            var requiredIds = level.Obj["required"].Str.Split(';' , ',' , ' ');
            foreach (var requiredId in requiredIds)
            {
                var previousLevel = FindLevelById(requiredId);
                if (previousLevel != null)
                {
                    var previousLevelCompletion = LevelCompletion(previousLevel);
                    // A single required level that is still INCOMPLETE is enough to lock this one.
                    if (previousLevelCompletion == UI.MainMenu.LevelSelector.Completion.INCOMPLETE)
                    {
                        return false;
                    }    
                }
                 
            }
            return true;
        }

        /// <summary>
        /// Maps the final base health percentage to a medal using strict thresholds: above 90 gold,
        /// above 50 silver, above 0 bronze. Example: exactly 90 gives silver, exactly 50 gives
        /// bronze, and 0 or less is INCOMPLETE.
        /// </summary>
        public static UI.MainMenu.LevelSelector.Completion MedalForLevel()
        {
            var finalBaseHealthPercent = Base.MainBase.FinalBaseHealth;
            if (finalBaseHealthPercent > 90)
            {
                return UI.MainMenu.LevelSelector.Completion.GOLD;
            }
            if (finalBaseHealthPercent > 50)
            {
                return UI.MainMenu.LevelSelector.Completion.SILVER;
            }
            if (finalBaseHealthPercent > 0)
            {
                return UI.MainMenu.LevelSelector.Completion.BRONZE;
            }
            return UI.MainMenu.LevelSelector.Completion.INCOMPLETE;
        }

        protected IOrderedEnumerable<Boomlagoon.JSON.JSONValue> GetOrderedLevelsForWall(string wallName)
        {
            var levels = StoryHelper.Levels(_story);
            // Entries without a wall or a day are dropped before ordering, because the ordering
            // reads day on every element.
            var filteredLevels = levels.Where(x => x != null && x.Obj.ContainsKey("wall") && x.Obj.ContainsKey("day") && x.Obj["wall"].Str == wallName);
            // OrderBy is stable, so levels on the same day keep their order from the story.
            return filteredLevels.OrderBy(x => x.Obj["day"].Number);
        }

        /// <summary>
        /// Big guns are searched before special abilities, so a name used in both returns the big
        /// gun.
        /// </summary>
        public Boomlagoon.JSON.JSONObject FindWeapon(string nameId)
        {
            var bigGuns = StoryHelper.BigGunsJson(_story);
            if (bigGuns != null)
            {
                var foundGun = bigGuns.FirstOrDefault(x => x.Obj["text"].Str == nameId);
                if (foundGun != null)
                {
                    return foundGun.Obj;
                }
            }
            var specialAbilities = StoryHelper.SpecialAbilitiesJson(_story);
            if (specialAbilities != null)
            {
                var foundAbility = specialAbilities.FirstOrDefault(x => x.Obj["text"].Str == nameId);
                if (foundAbility != null)
                {
                    return foundAbility.Obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Both currency properties read and write Progression in memory only; Save persists them.
        /// </summary>
        public int MetalAvailable
        {
            get { return StoryHelper.MetalAvailable(Progression); }
            set
            {
                // The new value is capped by the current MetalStorage upgrade value before it is
                // stored.
                StoryHelper.SetMetalAvailable(_story, Progression, value);
                MetalUpdated();
            }
        }

        public int GemsAvailable
        {
            get { return StoryHelper.GemsAvailable(Progression); }
            set
            {
                // Unlike metal, gems are stored without a cap.
                StoryHelper.SetGemsAvailable(Progression, value);
                GemsUpdated();
            } 
        }

        public double AvailableMoney(UI.GunFactory.Price.Type currency)
        {
            switch (currency)
            {
                case UI.GunFactory.Price.Type.Metal:
                    return MetalAvailable;
                case UI.GunFactory.Price.Type.Gems:
                    return GemsAvailable;
                default:
                    // Any currency other than metal or gems throws.
                    throw new ArgumentOutOfRangeException("currency", currency, null);
            }
        }

        /// <summary>
        /// Subtracts through the currency setters, so the metal cap applies and the matching update
        /// event fires.
        /// </summary>
        public void SpendMoney(UI.GunFactory.Price amount)
        {
            switch (amount.Currency)
            {
                case UI.GunFactory.Price.Type.Metal:
                    MetalAvailable -= amount.Value;
                    break;
                case UI.GunFactory.Price.Type.Gems:
                    GemsAvailable -= amount.Value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public bool HasPremiumRecycler
        {
            // Any positive stored value counts as bought; the setter stores 1 or 0.
            get { return PlayerPrefs.GetInt("iap_premium_recycler", 0) > 0; }
            set { PlayerPrefs.SetInt("iap_premium_recycler", value ? 1 : 0); }
        }

        public static string NarrationScene
        {
            get { return PlayerPrefs.GetString("NarrationScene", string.Empty); }
            private set { PlayerPrefs.SetString("NarrationScene", value); }
        }

        /// <summary>
        /// A chapter counts as seen only when its NarrationDone_ flag equals 1, which is the value
        /// SetNarrationDone writes.
        /// </summary>
        public bool HasSeenNarration(string chapterName)
        {
            return PlayerPrefs.GetInt("NarrationDone_" + chapterName, 0) == 1;
        }

        public void SetNarrationDone(string chapterName)
        {
            PlayerPrefs.SetInt("NarrationDone_" + chapterName, 1);
        }

        /// <summary>
        /// Only levels with a non-empty wall count, and All returns true when there are none.
        /// </summary>
        public bool HasAllGold()
        {
            var levels = StoryHelper.Levels(_story);
            return levels.Where(level => IsWallLevel(level.Obj)).All(level => LevelCompletion(level.Obj) == UI.MainMenu.LevelSelector.Completion.GOLD);
        }

        public bool HasCompletedAllLevels()
        {
            var levels = StoryHelper.Levels(_story);
            return levels.Where(level => IsWallLevel(level.Obj))
                .All(level => LevelCompletion(level.Obj) != UI.MainMenu.LevelSelector.Completion.INCOMPLETE);
        }

        static bool IsWallLevel(Boomlagoon.JSON.JSONObject level)
        {
            return level["wall"] != null && level["wall"].Str != string.Empty;
        }


        /// <summary>
        /// Works like HasCompletedAllLevels but only for the seven wall names listed, so levels on
        /// other walls do not matter.
        /// </summary>
        public bool HasCompletedAllOriginalWalls()
        {
            string[] originalNames = new string[] { "MAIN WALL", "PIPES WALL", "MAIN GATE", "DOCKS", "SEWERS", "DARKGATE", "CONTROL TOWER" };

            var levels = StoryHelper.Levels(_story);
            var filteredLevels = levels.Where(level => IsWallLevel(level.Obj) && originalNames.Any(wallName => wallName == level.Obj["wall"].Str));
            return filteredLevels.All(level => LevelCompletion(level.Obj) != UI.MainMenu.LevelSelector.Completion.INCOMPLETE);
        }

    }
}
