/*
 * Binds each big-gun subclass to its story entry: when the story loads, the big-gun entry whose
 * text equals the subclass's BigGun name becomes its JSON and its upgrades load.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System.Linq;

public abstract class ABigGun : AWeapon 
{
	public enum BigGunType
	{
		NOTHING 		= 0,
		SUPERSHOT		= 1,
		LASER			= 2,
		VULCAIN_GUN 	= 3,
		ATOMIC_NODE 	= 4,
		TESLA_GUN		= 5
	}

	public static BigGunType SelectedBigGun
	{
		// Stored as the enum name; with no saved key it reads NOTHING.
		get {return (BigGunType)System.Enum.Parse(typeof(BigGunType), PlayerPrefs.GetString("SecondaryGun", "NOTHING"));}
		set {PlayerPrefs.SetString("SecondaryGun", value.ToString());}
	}

	public abstract BigGunType BigGun {get;}

	private void Awake()
	{
		Story.OnStoryLoaded += StoryLoaded;
	}

	private void StoryLoaded(JSONObject s)
	{
		Json = Story.Instance.BigGuns.First(x => x.Obj["text"].Str == BigGun.ToString()).Obj;

		LoadUpgrades();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Remove listener
		Story.OnStoryLoaded -= StoryLoaded;
	}
}
