/*
 * Base behaviour for ship weapons: deploys and retracts through the ship's animator, keeps a round
 * count whose cap comes from the JSON at the current progression level, and grants a reward after
 * a set number of kills. Subclasses call NotifyWeaponFired, which subscribes to enemy-killed
 * events; after Retract, a coroutine keeps that subscription for RewardTime seconds and then drops
 * it. LoadUpgrades needs Json to be set first, since MaxRounds, RewardRequirement and Reward all
 * read from it.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections;
using System.Linq;

public abstract class AWeapon : MonoBehaviour 
{
	/// <summary>
	/// Seconds after retraction during which kills still count toward the reward.
	/// </summary>
	private const float RewardTime = 2f;
	
	[Tooltip ("Object created on reward")]
	public GameObject RewardPrefab;

	/// <summary>
	/// Kills still needed before the next reward; LoadUpgrades resets it to RewardRequirement.
	/// </summary>
	public int KillsRemaining = 0;
	protected JSONObject Json;
	/// <summary>
	/// Upgrade level of this weapon; its number indexes per-level arrays such as maxRounds.
	/// </summary>
	protected JSONValue Progression;

	private Animator 	Animator;
	private Vector3 	_screenCenter;
	private Vector3 	_worldScreenCenter;
	private bool		_listeningForKills = false;
	private IEnumerator _stopListeningForKillsCoroutine = null;
	
	protected abstract string DeployTrigger {get;}
	protected abstract string FiringBool {get;}
	public bool InUse {get;private set;}
	public int Rounds;
	public int RewardRequirement {get{return (int)Json["rewardRequirement"].Number;}}
	public int Reward {get{return (int)Json["reward"].Number;}}
	
	public abstract bool PlayerCanMove();
	protected abstract void _doLoadUpgrades();

	protected virtual void Start()
	{
		Animator = SpaceShip.Instance.Animator;

		float x = Screen.width / 2f;
		float y = Screen.height / 2f;
		
		// Middle of the screen
		_screenCenter = new Vector3(x, y);
		// World-space copy of the screen center, where the reward prefab appears; z is zeroed to
		// keep it on the 2D plane.
		_worldScreenCenter = Camera.main.ScreenToWorldPoint(_screenCenter);
		_worldScreenCenter.z = 0;
	}

	public void DeployAndUse()
	{
		if(InUse)
		{
			return;
		}

		// With no rounds left, play the empty sound and stay retracted.
		if(Rounds <= 0)
		{
			AudioController.Play("Ammo_Empty_01");
			return;
		}

		Animator.SetTrigger(DeployTrigger);
		Animator.SetBool(FiringBool, true);

		InUse = true;
	}

	public void Retract()
	{
		if(!InUse)
		{
			return;
		}

		Animator.ResetTrigger(DeployTrigger);
		Animator.SetBool(FiringBool, false);

		InUse = false;

		DoRetract();

		// Listen for a little time after finishing
		if (_stopListeningForKillsCoroutine != null)
			StopCoroutine(_stopListeningForKillsCoroutine);
		// Any pending stop coroutine is replaced, so the kill window restarts from this
		// retraction.
		_stopListeningForKillsCoroutine = StopListeningForKills();
		StartCoroutine(_stopListeningForKillsCoroutine);
	}

	protected virtual void DoRetract()
	{}

	protected void NotifyWeaponFired()
	{
		// A pending stop coroutine means CheckReward is still subscribed; removing it first keeps
		// the += below from adding it twice.
		if(_stopListeningForKillsCoroutine != null)
		{
			Enemy.OnEnemyKilled -= CheckReward;
			StopCoroutine(_stopListeningForKillsCoroutine);
		}
		
		_stopListeningForKillsCoroutine  = null;
		
		Enemy.OnEnemyKilled += CheckReward;

		if(!StoryUpdater.LoadStagingStoryFile)
		{
			DkAnalyticsSdk.DkAnalytics.CustomEvent("weapon_use", Json["text"].Str);
		}

		_listeningForKills = true;
	}

	IEnumerator StopListeningForKills()
	{
		yield return new WaitForSeconds(RewardTime);
		
		_listeningForKills = false;
		Enemy.OnEnemyKilled -= CheckReward;
		
		_stopListeningForKillsCoroutine = null;
	}

	public int MaxRounds
	{
		get
		{
			if(Json == null)
			{
				return 0;
			}

			if(!Json.ContainsKey("maxRounds"))
			{
				return 0;
			}

			if(Json["maxRounds"].Array == null)
			{
				return 0;
			}

			// Picks the entry for the current level, e.g. progression 2 with maxRounds [3, 5, 8]
			// gives 8.
			return (int)Json["maxRounds"].Array[(int)Progression.Number].Number;
		}
	}

	public void LoadUpgrades()
	{
		// A weapon absent from the story's progression starts at level 0.
		Progression = Story.Instance.Progression[Json["id"].Str] ?? new  JSONValue(0);
		KillsRemaining = RewardRequirement;
		Rounds = MaxRounds;

		_doLoadUpgrades();
	}

	/// <summary>
	/// Adds nb rounds, capped at MaxRounds; e.g. 3 rounds plus 4 with a max of 5 gives 5. Returns
	/// the new count.
	/// </summary>
	public int Reload(int nb)
	{
		int nbAfter = Rounds + nb;
		nbAfter = Mathf.Min(nbAfter, MaxRounds);
		Rounds = nbAfter;

		return Rounds;
	}

	private void CheckReward()
	{
		if(!_listeningForKills)
		{
			return;
		}

		// Counts down only inside the kill window; e.g. a requirement of 10 gives a reward on
		// every tenth kill, then the counter refills.
		KillsRemaining --;

		if(KillsRemaining > 0)
		{
			return;
		}

		GiveReward();

		KillsRemaining += RewardRequirement;
	}

	protected virtual void OnDestroy()
	{
		if(Enemy.OnEnemyKilled != null)
		{
			Enemy.OnEnemyKilled -= CheckReward;
		}
	}

	/// <summary>
	/// Shows a bonus text at the screen center and spawns RewardPrefab at the world center;
	/// whichever ammo-carrying component the prefab holds gets Reward rounds and sets the text, and
	/// if it holds both, the special-ability text is the one left.
	/// </summary>
	private void GiveReward()
	{
		// Text on middle of screen
		GameObject text = GameObject.Instantiate(ActionBonusGiver.Instance.BonusTextPrefab, _screenCenter, Quaternion.identity);
		text.transform.SetParent(ActionBonusGiver.Instance.TextParent);

		// Create prefab
		GameObject reward = GameObject.Instantiate(RewardPrefab, _worldScreenCenter, Quaternion.identity);

		// Add rounds to children
		BigGunGarbage bigGunGarbage = reward.GetComponentInChildren<BigGunGarbage>();
		// Filled in JSON file
		if(bigGunGarbage != null)
		{
			text.GetComponent<UnityEngine.UI.Text>().text = string.Format("BIG GUN ROUNDS +{0}", Reward);
			bigGunGarbage.NbBigGunAmmo = Reward;
		}
		
		SpecialAbilityGarbage specialAbilityGarbage = reward.GetComponentInChildren<SpecialAbilityGarbage>();
		if(specialAbilityGarbage == null)
		{
			return;
		}

		// Filled in JSON file
		text.GetComponent<UnityEngine.UI.Text>().text = string.Format("SPEC AB ROUNDS +{0}", Reward);
		specialAbilityGarbage.NbSpecialAbilityAmmo = Reward;
	}
}
