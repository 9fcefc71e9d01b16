/*
 * Applies a one-time progression unlock for one game version once the story data is loaded. Start
 * both subscribes to Story.StoryLoaded and runs at once if loading has already finished, so either
 * startup order works. OnDestroy unsubscribes so the static event stops calling a destroyed
 * object.
 */
namespace Common
{
    using Init.Story;
    using Player.BigGuns;
    using Player.SpecialAbilities;
    using UI;
    using UI.MainMenu;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class SpecificVersionProgression : MonoBehaviour
    {
        void Start()
        {
            Story.StoryLoaded += UpdateOnStoryLoaded;
            if (Story.Instance.IsStoryLoaded)
            {
                UpdateVersionProgression();
            }
        }

        void OnDestroy()
        {
            Story.StoryLoaded -= UpdateOnStoryLoaded;
        }

        private void UpdateOnStoryLoaded()
        {
            UpdateVersionProgression();
        }

        private void UpdateVersionProgression()
        {
            switch (Init.GameMode.Version)
            {
                case Init.GameMode.Versions.LightTelnero2016:
                    UnlockForTelnero2016();
                    break;
            }
        }

        private static void UnlockForTelnero2016()
        {
            Debug.Log("Unlock for Telnero");
            // The PlayerPrefs key limits this to one run while the key exists. It is written
            // before the init scene is loaded, so the pass after the reload returns here.
            if (InMenuStory.Instance == null
                || PlayerPrefs.HasKey("Telnero2016ProgressionLoaded"))
            {
                return;
            }

            InMenuStory.Instance.UnlockAllUpgrades(-1);
            InMenuStory.Instance.UnlockAllSa();
            InMenuStory.Instance.UnlockAllGuns();
            InMenuStory.Instance.UnlockAllLevels();
            UI.GunFactory.EquippedWeaponPanel.Instance.Equip(ABigGun.BigGunType.VULCAIN_GUN, ASpecialAbility.SpecialAbilities.TIMEFREEZE);
            PlayerPrefs.SetInt("Telnero2016ProgressionLoaded", 1);
            
            SceneManager.LoadScene("init");
        }
    }
}
