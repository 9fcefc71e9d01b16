/*
 * Wraps one achievement definition held as a JSON object and checks it against the statistics. Its
 * properties read the definition's fields on each access, while the success flag lives in a
 * separate progress object that SetSuccessObject supplies. The constructor subscribes to Stats
 * updates, and each update that arrives before success routes to the level or global check. When
 * every enabled criterion is met, the global check marks success and tells AchievementManager.
 */
using System.Linq;
using Boomlagoon.JSON;
using Enemies;
using Init.Story;

public class OneAchievement
{
    /// <summary>
    /// The constructor subscribes at once, so SetSuccessObject must be called before Stats next
    /// fires an update, or reading Success meets a null progress object.
    /// </summary>
    public OneAchievement(JSONObject achievement)
    {
        _achievement = achievement;
        Stats.Instance.OnStatsUpdated += OnStatsUpdated;
    }

    private readonly JSONObject _achievement;
    private JSONObject _achievementProgress;

    /// <summary>
    /// Reads and writes the success key of the progress object; the definition object is never
    /// changed.
    /// </summary>
    public bool Success
    {
        get { return _achievementProgress.GetBoolean("success"); }
        private set { _achievementProgress.Add("success", value); }
    }

    public int Id
    {
        get { return (int) _achievement.GetNumber("id"); }
    }

    public string Name
    {
        get { return _achievement.GetString("name"); }
    }

    public string Description
    {
        get { return _achievement.GetString("description"); }
    }

    public bool InOnelevel
    {
        get { return _achievement.GetBoolean("inOneLevel"); }
    }

    public bool SpecificLevelOnly
    {
        get { return _achievement.GetBoolean("specificLevel"); }
    }

    public int SpecificDay
    {
        get { return (int) _achievement.GetNumber("day"); }
    }

    public string SpecificLevel
    {
        get { return _achievement.GetString("level"); }
    }

    /// <summary>
    /// Each count getter truncates the JSON number to an int through the cast.
    /// </summary>
    public int NbEnemiesNeeded
    {
        get { return (int) _achievement.GetNumber("enemies"); }
    }

    public int NbMoskitosNeeded
    {
        get { return (int) _achievement.GetNumber("moskitos"); }
    }

    public int NbBuzzKillsNeeded
    {
        get { return (int) _achievement.GetNumber("buzzkills"); }
    }

    public int NbRhinosNeeded
    {
        get { return (int) _achievement.GetNumber("rhinos"); }
    }

    public int NbGhostSharksNeeded
    {
        get { return (int) _achievement.GetNumber("ghostsharks"); }
    }

    public int NbLittleGirlsNeeded
    {
        get { return (int) _achievement.GetNumber("littlegirls"); }
    }

    public int NbNarvalsNeeded
    {
        get { return (int) _achievement.GetNumber("narvals"); }
    }

    public int NbToktoksNeeded
    {
        get { return (int) _achievement.GetNumber("toktoks"); }
    }

    public int NbSpiderMamasNeeded
    {
        get { return (int) _achievement.GetNumber("spidermamas"); }
    }

    public int NbTwinBombsNeeded
    {
        get { return (int) _achievement.GetNumber("twinbombs"); }
    }

    public int NbBigBeckyNeeded
    {
        get { return (int) _achievement.GetNumber("bigbeckies"); }
    }

    public int NbMedalsNeeded
    {
        get { return (int) _achievement.GetNumber("medals"); }
    }

    public int NbGoldMedalsNeeded
    {
        get { return (int) _achievement.GetNumber("goldmedals"); }
    }

    /// <summary>
    /// CheckGlobalStats compares this target with the all-time count of collected trucks.
    /// </summary>
    public int NbSpecialMunUsed
    {
        get { return (int) _achievement.GetNumber("specialmun"); }
    }

    public void SetSuccessObject(JSONObject progress)
    {
        _achievementProgress = progress;
    }

    /// <summary>
    /// All five values are ignored: any stat change, whatever its key, triggers a full re-check
    /// until success is set, after which updates return at once.
    /// </summary>
    public void OnStatsUpdated(string statKey, int previousTotalValue, int newTotalValue, int previousGameValue, int newGameValue)
    {
        if (Success)
        {
            return;
        }

        if (InOnelevel)
        {
            CheckLevelStats();
        }
        else
        {
            CheckGlobalStats();
        }
    }

    public void CheckLevelStats()
    {
    }

    public void CheckGlobalStats()
    {
        // Starts true and ANDs in every criterion, so one unmet target keeps it false; every count
        // used is an all-time value.
        bool success = true;

        Stats stats = Stats.Instance;

        // A target of -1 turns that criterion off. The others compare all-time counts and need
        // strictly more than the target, so a target of 10 needs 11 kills.
        success &= NbEnemiesNeeded == -1 || NbEnemiesNeeded < stats.GetKillCount(false);
        success &= NbMoskitosNeeded == -1 ||
                   NbMoskitosNeeded < stats.GetKillCount(Enemy.EnemiesTypes.Moskito, false);
        success &= NbBuzzKillsNeeded == -1 ||
                   NbBuzzKillsNeeded < stats.GetKillCount(Enemy.EnemiesTypes.Buzzkill, false);
        success &= NbGhostSharksNeeded == -1 ||
                   NbGhostSharksNeeded < stats.GetKillCount(Enemy.EnemiesTypes.GhostShark, false);
        success &= NbRhinosNeeded == -1 || NbRhinosNeeded < stats.GetKillCount(Enemy.EnemiesTypes.Rhino, false);
        success &= NbNarvalsNeeded == -1 || NbNarvalsNeeded < stats.GetKillCount(Enemy.EnemiesTypes.Narval, false);
        success &= NbLittleGirlsNeeded == -1 ||
                   NbLittleGirlsNeeded < stats.GetKillCount(Enemy.EnemiesTypes.LittleGirl, false);
        success &= NbToktoksNeeded == -1 || NbToktoksNeeded < stats.GetKillCount(Enemy.EnemiesTypes.TokTok, false);
        success &= NbSpiderMamasNeeded == -1 ||
                   NbSpiderMamasNeeded < stats.GetKillCount(Enemy.EnemiesTypes.SpiderMama, false);
        success &= NbTwinBombsNeeded == -1 ||
                   NbTwinBombsNeeded < stats.GetKillCount(Enemy.EnemiesTypes.TwinBomb, false);
        success &= NbBigBeckyNeeded == -1 ||
                   NbBigBeckyNeeded < stats.GetKillCount(Enemy.EnemiesTypes.BigBecky, false);
        success &= NbMedalsNeeded == -1 || NbMedalsNeeded < NbMedals(UI.MainMenu.LevelSelector.Completion.BRONZE);
        success &= NbGoldMedalsNeeded == -1 || NbGoldMedalsNeeded < NbMedals(UI.MainMenu.LevelSelector.Completion.GOLD);
        success &= NbSpecialMunUsed == -1 || NbSpecialMunUsed < stats.GetTrucksCollectedCount(false);

        if (success)
        {
            // Setting Success first makes later updates return early, so AchievementManager is
            // told once per progress object.
            Success = true;
            AchievementManager.Instance.AchievementJustEarned(this);
        }
    }

    /// <summary>
    /// Counts story levels whose completion is at least the given value in the enum's order, so
    /// BRONZE also counts levels with any completion value above it.
    /// </summary>
    private static int NbMedals(UI.MainMenu.LevelSelector.Completion least)
    {
        var story = Story.Instance;
        return StoryHelper.Levels(story.StoryJson()).Count(level => story.LevelCompletion(level.Obj) >= least);
    }
}
