/*
 * Drives a boss-level tutorial step. After the story loads it disables itself on non-boss levels,
 * and on boss levels it calls the spawner's EnemyWaitingToSpawn. When boss garbage appears, it
 * records the weapon's name and upgrade level. If the weapon's big-gun status does not match
 * NeedBigGun, it calls EnemySpawned, zeroes base regeneration and stops. Otherwise it verifies
 * step-in, and once the boss garbage is gone it writes the result text into the next step.
 */
using System;
using System.Linq;
using UnityEngine;

public class WaitForBossGarbageRecycled : MonoBehaviour
{
    public string FormatIfUnlockedWeapon;
    public string FormatIfUpgradedWeapon;
    public bool NeedBigGun;

    private string _weaponName;
    private int _upgradeLevel;
    private bool _done;

    void Awake()
    {
        _done = false;
        Story.OnStoryLoaded += StoryLoaded;
    }

    void StoryLoaded(Boomlagoon.JSON.JSONObject json)
    {
        if (!InGameStory.Instance.IsBossLevel(LevelSelector.SelectedLevel))
            enabled = false;
        else
        {
            YAMGEnemiesSpawn.Instance.EnemyWaitingToSpawn();
        }
    }

    void OnDestroy()
    {
        Story.OnStoryLoaded -= StoryLoaded;
    }

	void Update ()
    {
        if (_done) return;

	    if (BossGarbage.Instance!=null && _weaponName == null)
	    {
	        _weaponName = BossGarbage.Instance.WeaponFullName;
	        _upgradeLevel = BossGarbage.Instance.UpgradeLevel;

            // The weapon counts as a big gun when its name matches some big gun's text field.
            if (Story.Instance.BigGuns.Any(x => x.Obj["text"].Str == BossGarbage.Instance.WeaponName))
            {
                if (!NeedBigGun)
                {
                    YAMGEnemiesSpawn.Instance.EnemySpawned();
                    enabled = false;
                    MainBase.Instance.RegenOverTime = 0;
                    return;
                }
            }
            else
            {
                if (NeedBigGun)
                {
                    YAMGEnemiesSpawn.Instance.EnemySpawned();
                    enabled = false;
                    MainBase.Instance.RegenOverTime = 0;
                    return;
                }
            }

	        SendMessage("StepInVerified", SendMessageOptions.DontRequireReceiver);
	    }
	    else if (_weaponName != null && BossGarbage.Instance == null)
	    {
	        // Uses the upgraded format when the level is above 0, filling it with the full weapon
	        // name, then verifies step-out once.
	        GetComponent<TutorialStep>().NextStep.TextToSay = String.Format(_upgradeLevel>0?FormatIfUpgradedWeapon:FormatIfUnlockedWeapon, _weaponName);
            SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
	        _done = true;
	    }

	}
}
