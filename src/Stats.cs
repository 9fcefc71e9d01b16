/*
 * Keeps game statistics as two JSON tables of integer counters. One is an all-time table loaded
 * from and saved to PlayerPrefs under PERSISTANCE_KEY, and the other holds the current level and
 * is emptied by ResetTempStats. Add methods build a key and pass it to IncrementStat, which
 * normally raises both tables and fires OnStatsUpdated with before and after values for each. The
 * Get methods read one table chosen by a flag, and reading a missing counter adds it with zero.
 * The single instance is created on first access to Instance, which loads the saved table at once.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using Enemies;
using UnityEngine;

namespace Init.Story;

public class Stats
{
    public delegate void StatsLoadedEvent();

    /// <summary>
    /// Each update reports the key, the all-time value before and after, and the current-level
    /// value before and after; a side that did not change is reported with two equal values.
    /// </summary>
    public delegate void StatsUpdatedEvent(string statKey, int previousTotalValue, int newTotalValue, int previousGameValue, int newGameValue);

    /// <summary>
    /// All-time counters; this is the only table Save writes to PlayerPrefs.
    /// </summary>
    public JSONObject Statistics;

    #region Keys
    public const string PERSISTANCE_KEY = "Stats";

    private const string TotalEnemiesKilledKey = "EnemiesKilled";
    private const string MetalEarnedKey = "MetalEarned";
    /// <summary>
    /// Per-enemy keys are the enemy type name, then its level, then this suffix, as in
    /// Moskito2Killed.
    /// </summary>
    private const string EnemyKilledKey = "Killed";

    private const string TrucksGeneratedKey = "TrucksGenerated";
    private const string TotalTrucksGeneratedKey = "TotalTrucksGenerated";
    private const string TrucksCollectedKey = "TrucksCollected";
    private const string TotalTrucksCollectedKey = "TotalTrucksCollected";
    /// <summary>
    /// These are prefixes with a name appended: IGB_ plus a bonus text gives that bonus's count
    /// key, and IGB_Metal_ plus the same text gives its metal key.
    /// </summary>
    private const string InGameBonusKey = "IGB_";
    private const string InGameBonusMetalKey = "IGB_Metal_";
    private const string MarkKey = "Mark_";
    private const string MedalKey = "Medal_";

    private const string BulletShotKey = "BulletsShot";
    private const string BulletHitKey = "BulletsHit";
    private const string BulletMissKey = "BulletMiss";
    private const string HitStreakKey = "HitStreak";
    private const string MaxHitStreakKey = "MaxHitStreak";
    private const string ZeroAmmoKey = "ZeroAmmo";
    private const string AmmoCollectedKey = "AmmoCollected";
    private const string TiltsKey = "Tilts";
    private const string WallDamageKey = "TotalWallDamage";

    private const string SpiderMamaPerfectKey = "SpiderMamaPerfectKills";

    private const string BigGunCratesKey = "BugGunCratesCollected";
    private const string SpecialAbilitiesCratesKey = "SpecialAbilitiesCratesCollected";

    private const string GunFactoryOpenedKey = "GunFacOpened";
    private const string DamageKey = "DamageDealt";
    private const string GreenCellDuplicationsKey = "GreenCellDuplications";
    private const string HiddenJellyfishKillsKey = "HiddenJellyfishKillsKey";
    #endregion

    public event StatsLoadedEvent OnStatsLoaded;
    public event StatsUpdatedEvent OnStatsUpdated;
    /// <summary>
    /// Counters since the last ResetTempStats; this table is never written to PlayerPrefs.
    /// </summary>
    private JSONObject _currentLevelStatistics;

    public bool StatsLoaded { get; private set; }

    #region Singleton

    private static Stats _instance;

    public static Stats Instance
    {
        // Created lazily on first access; the constructor runs Init, so the saved table is read
        // before Instance returns.
        get { return _instance ?? (_instance = new Stats()); }
    }

    private Stats()
    {
        Init();
    }

    #endregion

    #region Init

    /// <summary>
    /// Empties the level table, then reloads saved counters, which discards any all-time changes
    /// not yet saved.
    /// </summary>
    public void Init()
    {
        ResetTempStats();
        ReadStatsFile();
    }

    public void ReadStatsFile()
    {
        Statistics = JSONObject.Parse(PlayerPrefs.GetString(PERSISTANCE_KEY, string.Empty));
        // If parsing yields null, an empty table is used so later lookups have an object to work
        // on.
        if (Statistics == null)
        {
            Statistics = new JSONObject();
        }
        StatsLoaded = true;

        // During the constructor nobody can have subscribed yet, because Instance is not assigned
        // until it returns, so this event reaches listeners only on later reloads.
        if (OnStatsLoaded != null)
        {
            OnStatsLoaded();
        }
    }

    public void Save()
    {
        if (Statistics != null)
        {
            // Writes only the all-time table and then flushes PlayerPrefs to disk.
            PlayerPrefs.SetString(PERSISTANCE_KEY, Statistics.ToString());
            PlayerPrefs.Save();
        }
    }

    public void ResetTempStats()
    {
        _currentLevelStatistics = new JSONObject();
    }

    #endregion

    #region IncrementStat

    private void IncrementStat(string key)
    {
        IncrementStat(key, 1);
    }

    /// <summary>
    /// Reads each side through GetCount, so a missing key is first created with zero, then sets
    /// both tables and reports both changes in one event.
    /// </summary>
    private void IncrementStat(string key, int toAdd)
    {
        //Increment Statistics
        int previousTotal = GetCount(key, false);
        int currentCount = previousTotal + toAdd;
        Statistics[key].Number = currentCount;

        //Increment _currentLevelStatistics
        int previousGame = GetCount(key, true);
        _currentLevelStatistics[key].Number = previousGame + toAdd;

        FireStatsUpdatedEvent(key, previousTotal, currentCount, previousGame, previousGame + toAdd);
    }

    /// <summary>
    /// Changes only the level table; the event reports the all-time value, or zero if it has none,
    /// as both the previous and the new total. The hit streak, which is kept per level only, uses
    /// it.
    /// </summary>
    private void IncrementStat(string key, int toAdd, bool _onlyCurrentWave)
    {
        int previousCount = GetCount(key, _onlyCurrentWave);
        int currentCount = previousCount + toAdd;
        _currentLevelStatistics[key].Number = currentCount;

        int total = TotalWithoutAdding(key);
        FireStatsUpdatedEvent(key, total, total, previousCount, currentCount);
    }

    #endregion

    #region Add Stats

    public void AddMetal(int count)
    {
        IncrementStat(MetalEarnedKey, count);
    }

    /// <summary>
    /// One kill raises three counters: the per-type-and-level one, the overall kill count and the
    /// damage total. Listeners therefore receive three update events, and hitPoints is truncated,
    /// so 12.9 adds 12.
    /// </summary>
    public void AddKill(Enemy.EnemiesTypes type, int lvl, float hitPoints)
    {
        string key = type + lvl.ToString() + EnemyKilledKey;
        IncrementStat(key);

        IncrementStat(TotalEnemiesKilledKey);
        IncrementStat(DamageKey, (int) hitPoints);
    }

    public void AddTruckGenerated(BulletPool.BulletType type)
    {
        // Trucks are counted per bullet type and in an overall total, which fires two events per
        // call.
        string key = type + TrucksGeneratedKey;
        IncrementStat(key);

        IncrementStat(TotalTrucksGeneratedKey);
    }

    public void AddTruckCollected(BulletPool.BulletType type)
    {
        string key = type + TrucksCollectedKey;
        IncrementStat(key);

        IncrementStat(TotalTrucksCollectedKey);
    }

    public void AddInGameBonus(string text, int reward)
    {
        // Counts how often the bonus was earned and adds its reward to a separate metal counter: a
        // reward of 15 adds 1 to the IGB_ key and 15 to the IGB_Metal_ key.
        string key = InGameBonusKey + text;
        string keyMetal = InGameBonusMetalKey + text;
        IncrementStat(key);
        IncrementStat(keyMetal, reward);
    }

    public void AddMark(string name)
    {
        IncrementStat(MarkKey + name);
    }

    public void AddShot()
    {
        IncrementStat(BulletShotKey);
    }

    /// <summary>
    /// The streak lives only in the level table, and the all-time maximum is checked only after the
    /// level maximum is beaten. With a streak of 7, a level maximum of 6 and an all-time maximum of
    /// 10, the level maximum becomes 7 and the all-time one stays 10.
    /// </summary>
    public void AddHit()
    {
        IncrementStat(BulletHitKey);
        IncrementStat(HitStreakKey, 1, true);

        int curStreak = GetCurrentStreak();
        int max = GetMaxStreak(true);

        if (curStreak > max)
        {
            SetStat(MaxHitStreakKey, curStreak, true);

            max = GetMaxStreak(false);
            if (curStreak > max)
            {
                SetStat(MaxHitStreakKey, curStreak, false);
            }
        }
    }

    /// <summary>
    /// A miss resets the level streak to zero but leaves both maximums unchanged.
    /// </summary>
    public void AddMiss()
    {
        IncrementStat(BulletMissKey);
        SetStat(HitStreakKey, 0, true);
    }

    public void AddTilt()
    {
        IncrementStat(TiltsKey);
    }

    public void AddZeroAmmo()
    {
        IncrementStat(ZeroAmmoKey);
    }

    public void AddAmmoCollected(int nb)
    {
        IncrementStat(AmmoCollectedKey, nb);
    }

    public void AddWallDamage(int damage)
    {
        IncrementStat(WallDamageKey, damage);
    }

    public void AddSpiderMamaPerfectKill()
    {
        IncrementStat(SpiderMamaPerfectKey);
    }

    public void AddBigGunCrateCollected()
    {
        IncrementStat(BigGunCratesKey);
    }

    public void AddSpecialAbilityCrateCollected()
    {
        IncrementStat(SpecialAbilitiesCratesKey);
    }

    public void AddGunFacOpened()
    {
        IncrementStat(GunFactoryOpenedKey);
    }

    public void AddGreenCellDuplication()
    {
        IncrementStat(GreenCellDuplicationsKey);
    }

    public void AddHiddenJellyfishKill()
    {
        IncrementStat(HiddenJellyfishKillsKey);
    }

    #endregion

    #region Data Retrievement

    /// <summary>
    /// Unlike GetCount, this does not create the key, so it can tell a never-touched counter from
    /// one at zero.
    /// </summary>
    private bool Contains(string key, bool onlyCurrentWave)
    {
        JSONObject statistics = onlyCurrentWave ? _currentLevelStatistics : Statistics;

        return statistics.ContainsKey(key);
    }

    /// <summary>
    /// A missing key is added with zero, so reading also grows the table, and a counter read from
    /// the all-time table is persisted on the next Save.
    /// </summary>
    private int GetCount(string key, bool onlyCurrentWave)
    {
        JSONObject statistics = onlyCurrentWave ? _currentLevelStatistics : Statistics;

        if (!statistics.ContainsKey(key))
        {
            statistics.Add(key, 0);
        }

        return (int) statistics[key].Number;
    }

    /// <summary>
    /// Overwrites rather than adds. The event carries the changed side's before and after values
    /// and the other side's current value twice.
    /// </summary>
    private void SetStat(string key, int value, bool onlyCurrentWave)
    {
        JSONObject statistics = onlyCurrentWave ? _currentLevelStatistics : Statistics;

        if (!statistics.ContainsKey(key))
        {
            statistics.Add(key, 0);
        }

        int previous = (int) statistics[key].Number;
        statistics[key].Number = value;

        if (onlyCurrentWave)
        {
            int total = TotalWithoutAdding(key);
            FireStatsUpdatedEvent(key, total, total, previous, value);
        }
        else
        {
            int game = GetCount(key, true);
            FireStatsUpdatedEvent(key, previous, value, game, game);
        }
    }

    public int GetInGameBonusCount(string bonusName, bool onlyCurrentWave)
    {
        string key = InGameBonusKey + bonusName;

        return GetCount(key, onlyCurrentWave);
    }

    public int GetKillCount(bool onlyCurrentWave = false)
    {
        return GetCount(TotalEnemiesKilledKey, onlyCurrentWave);
    }

    /// <summary>
    /// Sums per-level keys from level 0 and stops at the first level with no entry. With
    /// Rhino0Killed and Rhino1Killed present but no Rhino2Killed, levels 0 and 1 are summed, and
    /// counts for levels after a gap are not included.
    /// </summary>
    public int GetKillCount(Enemy.EnemiesTypes type, bool onlyCurrentWave)
    {
        int level = 0;

        int killCount = 0;
        string key = type + level.ToString() + EnemyKilledKey;

        while (Contains(key, onlyCurrentWave))
        {
            killCount += GetCount(key, onlyCurrentWave);
            key = type + (level + 1).ToString() + EnemyKilledKey;
            level++;
        }

        return killCount;
    }

    public int GetKillCount(Enemy.EnemiesTypes type, int lvl, bool onlyCurrentWave)
    {
        string key = type + lvl.ToString() + EnemyKilledKey;

        return GetCount(key, onlyCurrentWave);
    }

    public int GetInGameBonusMetalCount(string bonusName, bool onlyCurrentWave)
    {
        string key = InGameBonusMetalKey + bonusName;

        return GetCount(key, onlyCurrentWave);
    }

    /// <summary>
    /// Collects metal earned per bonus from the IGB_Metal_ keys with a positive value, and defaults
    /// to the level table. The name is the third underscore-separated part, so IGB_Metal_COMBO
    /// gives COMBO; two texts that cut to the same name make Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, int> GetAllInGameBonusCount(bool onlyCurrentWave = true)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        foreach (KeyValuePair<string, JSONValue> valuePair in onlyCurrentWave ? _currentLevelStatistics : Statistics)
        {
            if (valuePair.Key.StartsWith(InGameBonusMetalKey) && valuePair.Value.Number > 0)
            {
                string name = valuePair.Key.Split('_')[2];
                dic.Add(name, (int) valuePair.Value.Number);
            }
        }

        return dic;
    }

    public int GetMetalCount(bool onlyCurrentWave = false)
    {
        return GetCount(MetalEarnedKey, onlyCurrentWave);
    }

    public int GetMarksCount(string name, bool onlyCurrentWave)
    {
        string key = MarkKey + name;

        return GetCount(key, onlyCurrentWave);
    }

    public int GetBulletShotCount(bool onlyCurrentWave)
    {
        return GetCount(BulletShotKey, onlyCurrentWave);
    }

    public int GetBulletHitCount(bool onlyCurrentWave)
    {
        return GetCount(BulletHitKey, onlyCurrentWave);
    }

    public int GetBulletMissCount(bool onlyCurrentWave)
    {
        return GetCount(BulletMissKey, onlyCurrentWave);
    }

    /// <summary>
    /// Always reads the level table, where the streak is kept.
    /// </summary>
    public int GetCurrentStreak()
    {
        return GetCount(HitStreakKey, true);
    }

    public int GetMaxStreak(bool onlyCurrentWave)
    {
        return GetCount(MaxHitStreakKey, onlyCurrentWave);
    }

    public int GetZeroAmmo(bool onlyCurrentWave)
    {
        return GetCount(ZeroAmmoKey, onlyCurrentWave);
    }

    public int GetAmmoCollected(bool onlyCurrentWave)
    {
        return GetCount(AmmoCollectedKey, onlyCurrentWave);
    }

    public int GetTiltsCount(bool onlyCurrentWave)
    {
        return GetCount(TiltsKey, onlyCurrentWave);
    }

    public int GetTrucksGeneratedCount(bool onlyCurrentWave)
    {
        return GetCount(TotalTrucksGeneratedKey, onlyCurrentWave);
    }

    public int GetTrucksGeneratedCount(BulletPool.BulletType type, bool onlyCurrentWave)
    {
        string key = type + TrucksGeneratedKey;

        return GetCount(key, onlyCurrentWave);
    }

    public int GetTrucksCollectedCount(bool onlyCurrentWave)
    {
        return GetCount(TotalTrucksCollectedKey, onlyCurrentWave);
    }

    public int GetTrucksCollectedCount(BulletPool.BulletType type, bool onlyCurrentWave)
    {
        string key = type + TrucksCollectedKey;

        return GetCount(key, onlyCurrentWave);
    }

    public int GetWallDamage(bool onlyCurrentWave)
    {
        return GetCount(WallDamageKey, onlyCurrentWave);
    }

    public int GetSpiderMamaPerfectCount(bool onlyCurrentWave)
    {
        return GetCount(SpiderMamaPerfectKey, onlyCurrentWave);
    }

    public int GetBigGunCratesCollected(bool onlyCurrentWave)
    {
        return GetCount(BigGunCratesKey, onlyCurrentWave);
    }

    public int GetSpecialAbilityCratesCollected(bool onlyCurrentWave)
    {
        return GetCount(SpecialAbilitiesCratesKey, onlyCurrentWave);
    }

    public int GetGunFacOpeningCount(bool onlyCurrentWave)
    {
        return GetCount(GunFactoryOpenedKey, onlyCurrentWave);
    }

    public int GetDamageCount(bool onlyCurrentWave)
    {
        return GetCount(DamageKey, onlyCurrentWave);
    }

    #endregion

    /// <summary>
    /// Reads the all-time value without creating the key, so level-only updates add no zero entries
    /// to the saved table.
    /// </summary>
    private int TotalWithoutAdding(string key)
    {
        return Contains(key, false) ? (int) Statistics[key].Number : 0;
    }

    private void FireStatsUpdatedEvent(string key, int previousTotal, int newTotal, int previousGame, int newGame)
    {
        if (OnStatsUpdated != null)
        {
            OnStatsUpdated(key, previousTotal, newTotal, previousGame, newGame);
        }
    }

    /// <summary>
    /// Stats is not a MonoBehaviour, so Unity does not call this; it saves only when some caller
    /// invokes it.
    /// </summary>
    public void OnDestroy()
    {
        Save();
    }
}
