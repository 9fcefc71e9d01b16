/*
 * Loads the story JSON, staging or regular, from disk or a built-in default, and the player's
 * progression JSON. It then offers lookups over levels, items, prices and metal, and raises the
 * static OnStoryLoaded. ReadStoryFile must run before most lookups, since Levels and Player stay
 * null until then. Progression is keyed by an item's or level's id: a rank number for items, a
 * completion string for levels.
 */
using UnityEngine;
using Boomlagoon.JSON;

using System.IO;
using System.Linq;

public class Story : MonoBehaviour {

	public JSONObject Progression;
	public static string ProgressionFile { get { return Application.persistentDataPath + "/progression.json"; } }
	
	public delegate void StoryLoadedEvent (JSONObject json);
	public static event StoryLoadedEvent OnStoryLoaded;
	
	public static Story Instance { get; private set; }
	public bool StoryLoaded { get; private set; }

	public static string NarrationScene
	{
		get { return PlayerPrefs.GetString("NarrationScene", string.Empty); }
		private set { PlayerPrefs.SetString("NarrationScene", value); }
	}

	protected JSONObject _story;
	protected JSONArray Levels;
	protected JSONObject Player;

	protected void Awake ()
	{
		Instance = this;
	}

	protected void Start ()
	{
		// Stays false until ReadStoryFile finishes, so callers such as menus can wait on it.
		StoryLoaded = false;		
	}

	public void ReadStoryFile()
	{
		var storyFilePath = ( Application.persistentDataPath + 
		    				( StoryUpdater.LoadStagingStoryFile ? "/story_staging.json" : "/story.json") );
		
		if (File.Exists(storyFilePath))
		{
			_story = JSONObject.Parse (File.ReadAllText(storyFilePath));
		}
		else
		{
			_story = JSONObject.Parse(Default.getJSONStory(StoryUpdater.LoadStagingStoryFile));
		}

		// Any read or parse failure, including a missing file, starts a fresh progression with
		// zero metal and zero kills.
		try {
			Progression = JSONObject.Parse (File.ReadAllText(ProgressionFile));
		} catch (System.Exception ) {
			Progression = new JSONObject { {"metalCollected", 0}, {"enemiesKilled", 0} };
		}

		Levels = _story.GetArray("challenges");
		Player = _story.GetObject("player");

		// Set before the event fires, so handlers already see the story as loaded.
		StoryLoaded = true;

		// Fire Event
		if (OnStoryLoaded != null)
			OnStoryLoaded (_story);
	}

	public JSONValue ProgressForItem(JSONObject obj)
	{
		if (this.Progression == null)
			return null;

		// Returns null when the object has no id; the callers treat a null result as no progress
		// yet.
		return obj.ContainsKey("id") ? this.Progression[obj["id"].Str] : null;
	}

	public bool IsUnlocked(JSONObject obj) 
	{
		// Any progression entry under the id counts as unlocked.
		return this.Progression[obj["id"].Str] != null;
	}

	public LevelSelector.Completion LevelCompletion(JSONObject level)
	{
		// No entry means INCOMPLETE; otherwise the stored string is parsed by LevelSelector.
		var stateRaw = Progression[level["id"].Str];

		return stateRaw == null ? 
			LevelSelector.Completion.INCOMPLETE : 
			LevelSelector.Parse (stateRaw.Str);
	}

	public void Save()
	{
		// Writes the progression JSON, then flushes PlayerPrefs, which also saves NarrationScene.
		File.WriteAllText(ProgressionFile, this.Progression.ToString());
		PlayerPrefs.Save();
	}

	public JSONObject FindLevel(string levelfileName)
	{
		var levelObj = this.Levels.FirstOrDefault (x => x.Obj["levelfile"].Str == levelfileName);

		return levelObj != null ? levelObj.Obj : null;
	}

	public JSONObject FindLevelById(string id)
	{
		var levelObj = Levels.FirstOrDefault(x => x.Obj["id"].Str == id);
		
		return levelObj != null ? levelObj.Obj : null;
	}

	public void SetNarrationScene()
	{
		var level = FindLevel(LevelSelector.SelectedLevel);
		// Needs the selected level to exist in the story; the narration key is optional.
		NarrationScene = level.ContainsKey("narration") ? level["narration"].Str : string.Empty;
	}

	public void DisableNarration()
	{
		NarrationScene = string.Empty;
	}

	public JSONObject FindNextLevel()
	{
		var ordered = GetOrderedLevelsForWall (WallSelector.SelectedWall);
		
		// SkipWhile drops levels up to the selected one and ElementAtOrDefault(1) takes the next.
		// With days 1, 2, 3 and day 2 selected it returns day 3; with the last one selected, or
		// none matching, it returns null.
		var selectedIdx = ordered
			.SkipWhile(x => x.Obj["levelfile"].Str != LevelSelector.SelectedLevel)
			.ElementAtOrDefault(1); 

		// Test if we have a next level
		if (selectedIdx == null) return null;

		// Test if there is a required level
		if (!selectedIdx.Obj.ContainsKey("required") || selectedIdx.Obj["required"].Str == string.Empty)
			return selectedIdx.Obj;

		// Test if the required level has been won
		var requiredLevel = FindLevelById(selectedIdx.Obj["required"].Str);
		// A required id that matches no level also yields null.
		if (requiredLevel != null) 
		{
			var requiredLevelCompletion = LevelCompletion (requiredLevel);
			
			// If the required is present and incomplete, return null, else the next level
			return requiredLevelCompletion == LevelSelector.Completion.INCOMPLETE ? null : selectedIdx.Obj;
		}
		
		return null;
	}

	public static LevelSelector.Completion MedalForLevel()
	{
		var pct = MainBase.FinalBaseHealth;

		// Strict thresholds: 95 is GOLD, exactly 90 is SILVER, 30 is BRONZE, 0 is INCOMPLETE.
		return pct > 90f ? LevelSelector.Completion.GOLD :
		pct > 50f ? LevelSelector.Completion.SILVER :
		pct > 0 ? LevelSelector.Completion.BRONZE : LevelSelector.Completion.INCOMPLETE; 		
	}

	protected IOrderedEnumerable<JSONValue> GetOrderedLevelsForWall(string wallName)
	{
		// Levels without a wall or day are left out, then sorted by day.
		return Levels.Where (x => x != null 
		                     		&& x.Obj.ContainsKey("wall") 
		                     		&& x.Obj.ContainsKey("day") 
		                     		&& x.Obj["wall"].Str == wallName)
			.OrderBy (x => x.Obj["day"].Number);
	}

	public bool CanBuyAnything()
	{
		return CanBuyAnyUpgrade();
	}

	public bool CanBuyAnyUpgrade()
	{
		var ret = false;

		// Checks every upgrade without stopping early; true if any next price is affordable.
		foreach (var idNValue in this.Upgrades) {
			var jsonItem = idNValue.Value.Obj;
		
			var cost = this.FindPriceForItem (jsonItem);

			if (cost.HasValue && cost.Value <= this.MetalAvailable)
				ret = true;
		}

		return ret;
	}

	public JSONObject FindItemNamed(string text) {
		
		// Looks through big guns and then special abilities by their "text" field, then upgrades
		// by key; the first match wins.
		if(this.BigGuns != null) 
		{
			var item = this.BigGuns.FirstOrDefault(x => x.Obj["text"].Str == text);
			if (item != null) return item.Obj;
		}
		
		if (this.SpecialAbilities != null) 
		{
			var item = this.SpecialAbilities.FirstOrDefault(x => x.Obj["text"].Str == text);
			if (item != null) return item.Obj;
		}
		
		if (this.Upgrades != null)
		{
			var item = this.Upgrades[text];
			if (item != null) return item.Obj;
		}
		
		return null;
	}

    public int? FindPriceForItem(string text)
    {
		var jsonItem = this.FindItemNamed (text);
	    return this.FindPriceForItem (jsonItem);
    }
    
    /// <summary>
    /// The price index is rank plus one. With prices [0, 100, 250], no progress gives 100, rank 1
    /// gives 250 and rank 2 gives null. Null means nothing further can be bought.
    /// </summary>
    private int? FindPriceForItem(JSONObject jsonItem)
    {
		var progress = this.ProgressForItem (jsonItem);
		if (progress == null)
		{
			return jsonItem["prices"].Array.Length > 1 ? (int)(jsonItem ["prices"].Array [1].Number) : (int?)null;
		}
		else
		{
			var curRank = (int)progress.Number;
			if (curRank + 1 < jsonItem["prices"].Array.Length) {
				return (int)(jsonItem ["prices"].Array [curRank + 1].Number);
			}
		}
	    
	    return null;
    }

    public double MetalAvailable
    {
        get
        {
            // Zero when there is no progression or no metal key.
            if (this.Progression == null) return 0d;
            return this.Progression.ContainsKey("metalCollected") ? this.Progression["metalCollected"].Number : 0d;
        }
        // The setter needs the key to exist already.
        set { this.Progression["metalCollected"].Number = value; }
    }
    
    public JSONArray BigGuns
    {
		// These Player accessors need ReadStoryFile to have run first.
		get { return this.Player["bigGuns"].Array; }
    }

	public JSONArray SpecialAbilities
	{
		get { return this.Player["specialAbilities"].Array; }
	}

	public JSONObject Upgrades
	{
		get { return this.Player["upgrades"].Obj; }
	}
	
	public JSONObject DropChances
	{
		get { return this.Player["dropChances"].Obj; }
	}
}
