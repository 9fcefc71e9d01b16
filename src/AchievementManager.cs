/*
 * Loads achievement definitions and per-player progress from two JSON files in the persistent data
 * folder into a map keyed by achievement id, but only once statistics are ready. The lazily
 * created singleton calls Init from its constructor; Init either loads at once or subscribes to
 * the stats-loaded event and loads later. Other code reports an earned achievement through
 * AchievementJustEarned, which raises AchievementEarned.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Init.Story;

public class AchievementManager
{
	public delegate void AchievementEarnedEventHandler(OneAchievement achievement);
	public event AchievementEarnedEventHandler AchievementEarned;

	protected string AchivementsFile;
	protected string AchivementsProgressFile;
	
	private readonly Dictionary<int, OneAchievement> _allAchievements = new Dictionary<int, OneAchievement>();
	
	public JSONObject Achievements;
	
	public JSONObject AchievementsProgress;
	
	private static AchievementManager _instance = null;
	
	private AchievementManager()
	{
		Init();
	}

    public static AchievementManager Instance
    {
        get { return _instance ?? (_instance = new AchievementManager()); }
    }
	
	public void Init()
	{
		// get path to save on disk
// ReSharper disable InconsistentNaming
		AchivementsFile = Application.persistentDataPath + "/achievements.json";
		Debug.Log(Application.persistentDataPath + "/achievements.json");
		AchivementsProgressFile = Application.persistentDataPath + "/achievementsProgress.json";
// ReSharper restore InconsistentNaming
		if(!Stats.Instance.StatsLoaded)
			Stats.Instance.OnStatsLoaded += OnStatisticsLoaded;
		else
			LoadJsonFiles();
	}

	void OnStatisticsLoaded()
	{
		LoadJsonFiles();
		// Unsubscribing after the load keeps this handler from running again on a later stats
		// load.
		Stats.Instance.OnStatsLoaded -= OnStatisticsLoaded;
	}

	void LoadJsonFiles()
	{
		try
		{
			Achievements = JSONObject.Parse(System.IO.File.ReadAllText(AchivementsFile));
		}
		catch(System.Exception)
		{
			// A missing or unparseable file yields an empty object, so the GetArray calls below
			// find nothing and the map stays empty.
			Achievements = new JSONObject();
		}
		try
		{
			AchievementsProgress = JSONObject.Parse(System.IO.File.ReadAllText(AchivementsProgressFile));
		}
		catch(System.Exception)
		{
			AchievementsProgress = new JSONObject();
		}

		var achis =  Achievements.GetArray("achievements");
		var achisProgress =  AchievementsProgress.GetArray("achievementsProgress");
		// Clearing first lets a reload replace the map instead of failing on ids already added.
		_allAchievements.Clear();
		
		if (achis != null)
		{
			foreach (var t in achis)
			{
				var jobj = t.Obj;
				var a = new OneAchievement(jobj);
				// Dictionary.Add throws on a duplicate id, so each id may appear only once in the
				// file.
				_allAchievements.Add((int) jobj.GetNumber("id"), a);
			}
		}
		
		if (achisProgress != null)
		{
			foreach (var p in achisProgress)
			{
				var jobj = p.Obj;
				// Progress entries are applied only after every definition is in the map; a
				// progress id with no definition throws KeyNotFoundException.
				var a = _allAchievements[(int) jobj.GetNumber("id")];
				a.SetSuccessObject(jobj);
			}
		}

	}
	
	public void AchievementJustEarned(OneAchievement achievement)
	{
		if(AchievementEarned != null)
			AchievementEarned(achievement);
	}
}
