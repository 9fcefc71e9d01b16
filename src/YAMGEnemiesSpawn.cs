/*
 * Loads a level's spawn events, passes them to every child Spawn, and reports when the level has
 * emptied. ReloadLevel reads the selected level's JSON from persistent storage if it is there, and
 * from Default otherwise. Each event becomes a SpawnMessage sent to all child Spawn components,
 * and TotalTime tracks the latest end time. A counter of enemies created but not yet spawned
 * decides when to watch for NbEnemiesAlive reaching zero, which raises OnSpawnsEmpty.
 */
using System.IO;

using UnityEngine;
using Boomlagoon.JSON;

public class YAMGEnemiesSpawn : MonoBehaviour 
{
	public delegate void ResumeRequestEventHandler();
	public event ResumeRequestEventHandler OnResumeSpawnRequested;
	public delegate void StopRequestEventHandler();
	public event StopRequestEventHandler OnStopSpawnRequested;
	public delegate void SpawnsEmptyEvent();
	public event SpawnsEmptyEvent OnSpawnsEmpty;
	public delegate void OnEnemyCreatedEventHandler(Enemy enemy);
	public static event OnEnemyCreatedEventHandler OnEnemyCreated;

	public static YAMGEnemiesSpawn Instance{get; private set;}

	public bool Win = false;
	public GameObject[] PatternPrefabs;
	public string LevelFile;
	[Tooltip ("Some setup might require that the spawns are delayed on start (the panel showing the level name)")]
	public float StartDelay = 0f;

	public float	TotalTime { get; private set; }
	private int		_spawnsWaiting = 0;
	private bool 	_waitForAllEnemiesToBeDead = false;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		ReloadLevel();
	}

	public void RequestSpawnStop()
	{
		if(OnStopSpawnRequested != null)
		{
			OnStopSpawnRequested();
		}
	}

	public void RequestSpawnResume()
	{
		if(OnResumeSpawnRequested != null)
		{
			OnResumeSpawnRequested();
		}
	}

	public void CancelAndKillSpawns()
	{
		Spawn[] spawns = GetComponentsInChildren<Spawn>();
		
		foreach(Spawn spawn in spawns)
		{
			spawn.CancelAndKillSpawn();
		}
	}

	public void EnemyCreated(Enemy enemy)
	{
		if(OnEnemyCreated != null)
		{
			OnEnemyCreated(enemy);
		}

		EnemyWaitingToSpawn();
	}

	public void EnemyWaitingToSpawn()
	{
		_spawnsWaiting ++;
		// A new pending enemy cancels any end-of-level wait until it too has spawned.
		_waitForAllEnemiesToBeDead = false;
	}

	public void EnemySpawned()
	{
		_spawnsWaiting--;

		if(_spawnsWaiting > 0)
		{
			return;
		}

		// All pending enemies are out, so Update now waits for the alive count to reach zero.
		_waitForAllEnemiesToBeDead = true;
	}

	public void ReloadLevel()
	{
		string levelName = LevelSelector.SelectedLevel;
		LevelFile = levelName;

		// Check if a custom level exists
		string levelPathLocation = Application.persistentDataPath + "/" + levelName + ".json";

		// Load default json
		string json = string.Empty;

		// A JSON file with the level's name in persistent data takes precedence over the built-in
		// level.
		if(File.Exists(levelPathLocation))
		{
			// Load the custom json string
			json = File.ReadAllText(levelPathLocation);
		}
		else
		{
			json = Default.getJSONLevel(levelName);
		}

		// With no level data, nothing is scheduled.
		if(json == string.Empty)
		{
			return;
		}

		JSONArray events = JSONArray.Parse(json);

		StartSpawns(events);
	}

	public void StartSpawns(JSONArray events)
	{
		_waitForAllEnemiesToBeDead = false;

		foreach(JSONValue levelEvent in events)
		{
			JSONObject ev = levelEvent.Obj;
			string enemyName = ev["enemy"].Str;

			// Event times are shifted by StartDelay; e.g. start 5 with a delay of 2 is scheduled
			// at 7.
			float start = (float)ev["start"].Number + StartDelay;
			float end = (float)ev["end"].Number + StartDelay;
			int quantity = (int)ev["quantity"].Number;
			SpawnEnemies(enemyName, quantity, start, end);
		}
	}

	public void SpawnEnemies(string spawner, int quantity, float start, float end)
	{
		// The spawner string holds the type, an optional level and an optional pattern:
		// "Moskito.2.Line" gives type Moskito, level 2 and the pattern prefab named Line.
		string[] split = spawner.Split('.');
		string enemyType = split[0];
		int enemyLevel = 0;
		GameObject pattern = null;

		if(split.Length > 1)
		{
			enemyLevel = int.Parse(split[1]);
		}

		if(split.Length > 2)
		{
			// An unknown pattern name is logged and leaves the pattern null.
			pattern = FindPattern(split[2]);
		}

		Spawn.SpawnMessage m;

		m = new Spawn.SpawnMessage();
		m.Start 		= start;
		m.End 			= end;
		m.Quantity 		= quantity;
		m.EnemyName		= enemyType;
		m.Pattern		= pattern;
		m.EnemyLevel	= enemyLevel;

		SpawnEnemies(m);
	}

	public void SpawnEnemies(Spawn.SpawnMessage m)
	{
		// TotalTime only grows, keeping the latest end time across all messages.
		if(m.End > TotalTime)
		{
			TotalTime = m.End;
		}

		Spawn[] spawns = GetComponentsInChildren<Spawn>();

		foreach(Spawn spawn in spawns)
		{
			spawn.SpawnSeveral(m);
		}
	}

	private GameObject FindPattern(string patternName)
	{

		foreach(GameObject pattern in PatternPrefabs)
		{
			if(pattern.name == patternName)
			{
				return pattern;
			}
		}

		Debug.Log("Pattern not found: " + patternName);

		return null;
	}

	void Update()
	{
		// While Win is set, OnSpawnsEmpty is raised every frame.
		if(Win && OnSpawnsEmpty != null)
		{
			OnSpawnsEmpty();
		}

		if(!_waitForAllEnemiesToBeDead)
		{
			return;
		}

		if(Enemy.NbEnemiesAlive != 0)
		{
			return;
		}

		// Cleared before raising, so the event fires once for each time the level empties.
		_waitForAllEnemiesToBeDead = false;

		if(OnSpawnsEmpty != null)
		{
			OnSpawnsEmpty();
		}
	}
}
