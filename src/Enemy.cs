/*
 * Base class for enemies. Each one registers in a static list of living enemies while enabled. Its
 * leftward speed is derived from the screen width and a shared travel time, scaled by its own
 * factor. On death it records stats, raises OnEnemyKilled and plays an explosion sized by its
 * type. The Jammer helpers freeze or restore every living enemy by changing the shared travel
 * time. It also keeps a list of coroutines so subclasses can stop them together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// base class for all enemies
public abstract class Enemy : TakeHits
{
    /// <summary>
    /// The order of these values picks the explosion sound in _doDie.
    /// </summary>
    public enum EnemiesTypes
    {
        None ,
        Narval,
        Moskito,
        Buzzkill,
        Rhino,
        GhostShark,
        TokTok,
        SpiderMama,
        LittleGirl,
        TwinBomb,
        BigBecky,
        Moskitor,
        Shell,
        BossBullet,
    }

    public enum VerticalDirection {UP, DOWN};
    public VerticalDirection VerticalDir;

    public enum HorizontalDirection {LEFT, RIGHT };
    public HorizontalDirection HorizontalDir;
    /// <summary>
    /// Shared by all enemies; the freeze helpers change it, so speeds follow it everywhere.
    /// </summary>
    public static float MoskitoTravelTime = 5;
    public static float OriginalMoskitoTravelTime { get; private set; }
    public float ScreenTravelTimeFactor;
    public float DamageDealtOnImpact;

    // used to report stats
    public EnemiesTypes Type;

    // life and death
    public delegate void EnemyKilledEvent();
    public static EnemyKilledEvent OnEnemyKilled;
    private static readonly LinkedList<Enemy> _allLivingEnemies = new LinkedList<Enemy>();
    public static int NbEnemiesAlive { get { return _allLivingEnemies.Count; } }

    // level of each of the enemies for reports
    public int Level { get; set; }

    static Enemy()
	{
        // Saves the starting travel time so that unfreezing can restore it.
        OriginalMoskitoTravelTime = MoskitoTravelTime;
	}

	// Use this for initialization
	protected override void Start () 
	{
        base.Start();
        RecomputeSpeed();
	}

    void OnEnable()
    {
        RecomputeSpeed();
        // Enabling and disabling, not Start and destroy, decide membership in the living list.
        _allLivingEnemies.AddLast(this); 
    }
    void OnDisable()
    {
        _allLivingEnemies.Remove(this);
    }

	// can be overriden for things like Shield modes
    public virtual void RecomputeSpeed()
    {
        // With orthographicSize 5 and aspect 1.6, the width is 16. A factor of 1 and a travel time
        // of 5 then give −3.2 units/s, and a factor of 2 doubles that.
        float screenWidth = Camera.main.orthographicSize * Camera.main.aspect * 2;
        rigidbody2D.velocity = new Vector2(ScreenTravelTimeFactor * -screenWidth / MoskitoTravelTime, 0);
    }

    protected override void _doDie()
    {
        base._doDie();

        Stats.Instance.AddKill(Type, Level);
        if (OnEnemyKilled != null)
        {
            OnEnemyKilled();
        }
        // Narval through GhostShark play the small sound, TokTok and SpiderMama the medium sound,
        // and LittleGirl onward the big sound.
        if (Type <= EnemiesTypes.GhostShark)
        {
            AudioController.Play("explode_small");
        }
        else if (Type <= EnemiesTypes.SpiderMama)
        {
            AudioController.Play("explode_medium");
        }
        else
        {
            AudioController.Play("explode_big");
        }
    }

    protected override void _doTouched()
    {
        // No hit sound once the enemy is dead.
        if (HitPoints <= 0)
        {
            return;
        }

        AudioController.Play(this.BounceBullets ? "shield" : "damage_enemi");
    }

    public static Enemy[] GetAllLivingEnemies()
    {
        // Returns a copy, so callers can loop while enemies are enabled or disabled.
        Enemy[] snapshot = new Enemy[_allLivingEnemies.Count];
        _allLivingEnemies.CopyTo(snapshot, 0);
        return snapshot;
    }

	#region Jammer

	public static void FreezeAllEnemies()
	{
		YAMGEnemiesSpawn.Instance.RequestSpawnStop();
		// A huge travel time makes every recomputed velocity almost zero.
		MoskitoTravelTime = float.MaxValue;
		foreach(var e in GetAllLivingEnemies())
		{
			e.RecomputeSpeed();
		}
	}

	public static void UnFreezeAllEnemies()
	{
		YAMGEnemiesSpawn.Instance.RequestSpawnResume();
		MoskitoTravelTime = OriginalMoskitoTravelTime;
		foreach(var e in GetAllLivingEnemies())
		{
			e.RecomputeSpeed();
		}
	}

	#endregion

	/// <summary>
	/// Holds every routine started through StartMyCoroutine, so StopMyCoroutines can stop them
	/// together.
	/// </summary>
	private readonly List<System.Collections.IEnumerator> _myCoroutines = new List<System.Collections.IEnumerator>();

	protected void StartMyCoroutine(System.Collections.IEnumerator routine)
	{
		StartCoroutine(routine);
		_myCoroutines.Add(routine);
	}

	protected void StopMyCoroutines()
	{
		foreach (var routine in _myCoroutines)
		{
			StopCoroutine(routine);
		}
	}
}
