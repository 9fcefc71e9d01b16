/*
 * Tutorial wait for boss levels. After the story loads, it disables itself unless the selected
 * level is a boss level; on a boss level it holds the spawner with EnemyWaitingToSpawn. When boss
 * garbage appears, it records the weapon and verifies step-in. If the weapon kind does not match
 * NeedBigGun, it instead releases the spawner and stops. Once the boss garbage is gone, it writes
 * the next step's text and verifies step-out, only once.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using System.Linq;

namespace UI.Tutorial.game_specifics.Wait {
    public class WaitForBossGarbageRecycled : MonoBehaviour {
        public string FormatIfUnlockedWeapon, FormatIfUpgradedWeapon;
        public bool NeedBigGun;

        private string _weaponName;
        private int _upgradeLevel;
        private bool _done;

        void Awake() {
            _done = false;
            Init.Story.Story.StoryLoaded += OnStoryLoaded;
        }

        void OnStoryLoaded() {
            if (!Init.Story.InGameStory.Instance.IsBossLevel(UI.MainMenu.LevelSelector.SelectedLevel)) {
                enabled = false;
            } else {
                Enemies.YAMGEnemiesSpawn.Instance.EnemyWaitingToSpawn();
            }
        }

        void OnDestroy() {
            Init.Story.Story.StoryLoaded -= OnStoryLoaded;
        }

        private void Update() {
            if (_done) { return; }

            // The null name guard makes this block run once per boss.
            if (Boss.BossGarbage.Instance != null && _weaponName == null) {
                _weaponName = Boss.BossGarbage.Instance.WeaponFullName;
                _upgradeLevel = Boss.BossGarbage.Instance.UpgradeLevel;

                JSONArray bigGunsJSONArray = Init.Story.StoryHelper.BigGunsJson(Init.Story.Story.Instance.StoryJson());
                // The weapon counts as a big gun when its name equals the "text" field of some
                // entry in the story's big gun list.
                if (bigGunsJSONArray.Any((x) => x.Obj["text"].Str == Boss.BossGarbage.Instance.WeaponName)) {
                    //If we need a big gun, trigger the next step. Else stop the whole tuto
                    if (!NeedBigGun) {
                        Enemies.YAMGEnemiesSpawn.Instance.EnemySpawned();
                        enabled = false;
                        // Base regeneration is set to 0 whenever this branch leaves the tutorial
                        // path.
                        Base.MainBase.Instance.RegenOverTime = 0;
                        return;
                    }
                } else {
                    //If we need a big gun, stop tuto, else trigger the next step
                    if (NeedBigGun) {
                        Enemies.YAMGEnemiesSpawn.Instance.EnemySpawned();
                        enabled = false;
                        Base.MainBase.Instance.RegenOverTime = 0;
                        return;
                    }
                }

                SendMessage("StepInVerified", SendMessageOptions.DontRequireReceiver);
            }

            if (_weaponName != null && Boss.BossGarbage.Instance == null) {
                // The upgraded format is used for any upgrade level above 0 and the unlocked
                // format at 0. The weapon's full name fills the format's first placeholder.
                GetComponent<TutorialStep>().NextStep.TextToSay = String.Format(_upgradeLevel > 0 ? FormatIfUpgradedWeapon : FormatIfUnlockedWeapon, _weaponName);
                SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
                _done = true;
            }
        }
    }
}
