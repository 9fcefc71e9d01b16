/*
 * Base for achievements whose progress is read from Stats. Subclasses report current and target
 * progress, and every stats update re-checks an unearned achievement until current reaches target.
 * Earned state is stored by name in PlayerPrefs through the nested persistence class. Once an
 * achievement is earned, the static OnAchievmentWon event fires and later updates skip it.
 */
using System.Collections.Generic;
using Init.Story;
using UnityEngine;

public abstract class Yamchievement : MonoBehaviour
{
    public static event OnAchievementWonHandler OnAchievmentWon;
    public delegate void OnAchievementWonHandler(Yamchievement achievement);

    /// <summary>
    /// Earned names are stored as one semicolon-separated string and cached in a static list, which
    /// is loaded on the first Get that finds the list empty.
    /// </summary>
    class YamchievementPersistance
    {
        public const string PERSISTANCE_KEY = "Yamchievements";
        private static LinkedList<string> _obtainedList = new LinkedList<string>();
        private static string _persistedString = string.Empty;

        public static void PersisteObtained(string name)
        {
            // Duplicate names are ignored, and each new name is written to disk at once.
            if (!Get(name))
            {
                _obtainedList.AddLast(name);
                _persistedString += name + ";";
                PlayerPrefs.SetString(PERSISTANCE_KEY, _persistedString);
                PlayerPrefs.Save();
            }
        }

        public static bool Get(string name)
        {
            if (_obtainedList.Count == 0)
            {
                initList();
            }

            return _obtainedList.Contains(name);
        }

        static void initList()
        {
            _persistedString = PlayerPrefs.GetString(PERSISTANCE_KEY, string.Empty);
            string[] list = _persistedString.Split(';');

            foreach (string s in list)
            {
                _obtainedList.AddLast(s);
            }
        }
    }

    public bool IsBooleanAchievement
    {
        get { return GetTotalProgress() == 1; }
    }

    public string Name;
    public string Descr;
    public int MetalValue;

    public bool Obtained
    {
        get { return YamchievementPersistance.Get(Name); }
        // Only true has an effect, so an achievement cannot be unmarked here.
        protected set
        {
            if (value)
            {
                YamchievementPersistance.PersisteObtained(Name);
            }
        }
    }

    public abstract int GetCurrentProgress();

    public abstract int GetTotalProgress();

    protected void Start()
    {
        Stats.Instance.OnStatsUpdated += OnStatsChanged;
    }

    public void OnStatsChanged(string statKey, int previousTotalValue, int newTotalValue, int previousGameValue, int newGameValue)
    {
        if (!Obtained)
        {
            // Because assigning false does nothing, this persists only once CheckCompletion
            // passes, and progress above the target also counts as complete.
            Obtained = CheckCompletion();

            if (Obtained && OnAchievmentWon != null)
            {
                OnAchievmentWon(this);
            }
        }
    }

    bool CheckCompletion()
    {
        return GetCurrentProgress() >= GetTotalProgress();
    }

    protected void OnDestroy()
    {
        if (Stats.Instance != null)
        {
            Stats.Instance.OnStatsUpdated -= OnStatsChanged;
        }
    }

    public string GetProgressString()
    {
        // Once earned, it shows the target on both sides, e.g. 100/100, whatever the current
        // progress is.
        return (Obtained ? GetTotalProgress() : GetCurrentProgress()) + "/" + GetTotalProgress();
    }

    /// <summary>
    /// Searches the prefab and all its children and keeps those whose names are marked as earned in
    /// PlayerPrefs.
    /// </summary>
    public static LinkedList<Yamchievement> CompletedAchievements(GameObject achievementPrefab)
    {
        LinkedList<Yamchievement> list = new LinkedList<Yamchievement>();
        Yamchievement[] achievements = achievementPrefab.GetComponentsInChildren<Yamchievement>();

        foreach (Yamchievement achievement in achievements)
        {
            if (achievement.Obtained)
            {
                list.AddLast(achievement);
            }
        }

        return list;
    }
}
