/*
 * Base for special-ability weapons: gives AWeapon its own animator trigger and bool names, and
 * whenever a story loads, picks this ability's JSON entry by name and loads its upgrades. The
 * subscription made in Awake is dropped in OnDestroy, and the player's chosen ability persists in
 * PlayerPrefs.
 */
using Assets.Scripts;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using Boomlagoon.JSON;

public abstract class ASpecialAbility : AWeapon
{
    protected override string DeployTrigger { get { return "TriggerSA"; } }
    protected override string FiringBool { get { return "DoingSA"; } }
    private void Awake()
    {
        Story.OnStoryLoaded += StoryLoaded;
    }
    private void StoryLoaded(JSONObject s)
    {
        // Matches the enum name, e.g. SECOND_WALL, against each entry's text; First throws if no
        // entry matches.
        Json = Story.Instance.SpecialAbilities.First(x => x.Obj["text"].Str == SpecialAbilityType.ToString()).Obj;
        LoadUpgrades();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Story.OnStoryLoaded -= StoryLoaded;
    }
    public enum SpecialAbilities
    {
        NOTHING = 0,
        BLAST = 1,
        NAPALM = 2,
        TIMEFREEZE = 3,
        SECOND_WALL = 4,
        JAMMER = 5,
    }
    public static SpecialAbilities SelectedSpecialAbility
    {
        get
        {
            // A missing key yields NOTHING; a stored string that names no member makes Enum.Parse
            // throw.
            return (SpecialAbilities)Enum.Parse(typeof(SpecialAbilities), PlayerPrefs.GetString("SpecialAbility", "NOTHING")); 
        }
        set
        {
            PlayerPrefs.SetString("SpecialAbility", value.ToString());
        }
    }
    public abstract SpecialAbilities SpecialAbilityType { get; }
}
