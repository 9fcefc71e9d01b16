/*
 * Watches typed text on the main menu and runs debug actions when a registered word is typed with
 * short gaps between letters. Start fills a list of CheatCode matchers, and Update hands each
 * character typed this frame to every matcher, so words sharing a prefix such as level advance
 * together. The static helpers change progression through InMenuStory and then reload the active
 * scene. Another group copies the progression file to and from a sibling file ending in .backup.
 */
namespace Common
{
    using System;
    using System.Collections.Generic;
    using Init;
    using Init.Story;
    using Player.BigGuns;
    using Player.SpecialAbilities;
    using UI;
    using UI.MainMenu;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Object = UnityEngine.Object;

    public class MainMenuCheats : MonoBehaviour
    {
        /// <summary>
        /// Each matcher keeps its own progress, so the order only decides which one sees a key
        /// first.
        /// </summary>
        private LinkedList<CheatCode> cheatCodes = new LinkedList<CheatCode>();

        private void Start()
        {
            cheatCodes.AddLast(new CheatCode("debug", () => GameMode.IsDebugMode = true));
            cheatCodes.AddLast(new CheatCode("prod", () => GameMode.IsDebugMode = false));
            cheatCodes.AddLast(new CheatCode("levelgold", () => LevelCheat(LevelSelector.Completion.GOLD)));
            cheatCodes.AddLast(new CheatCode("levelsilver", () => LevelCheat(LevelSelector.Completion.SILVER)));
            cheatCodes.AddLast(new CheatCode("levelbronze", () => LevelCheat(LevelSelector.Completion.BRONZE)));
            cheatCodes.AddLast(new CheatCode("levellock", () => LevelCheat(LevelSelector.Completion.INCOMPLETE)));
            cheatCodes.AddLast(new CheatCode("wallgold", () => WallCheat(LevelSelector.Completion.GOLD)));
            cheatCodes.AddLast(new CheatCode("wallsilver", () => WallCheat(LevelSelector.Completion.SILVER)));
            cheatCodes.AddLast(new CheatCode("wallbronze", () => WallCheat(LevelSelector.Completion.BRONZE)));
            cheatCodes.AddLast(new CheatCode("walllock", () => WallCheat(LevelSelector.Completion.INCOMPLETE)));
            cheatCodes.AddLast(new CheatCode("winall", UnlockAll));
            cheatCodes.AddLast(new CheatCode("lockall", LockAll));
            cheatCodes.AddLast(new CheatCode("reload", RestartGame));
        }

        private void Update()
        {
            // inputString can hold several characters typed in one frame; each is fed in order,
            // all with the same Time.time.
            foreach (var key in Input.inputString)
            {
                foreach (var cheatCode in cheatCodes)
                {
                    cheatCode.Input(key.ToString(), Time.time);
                }
            }
        }

        /// <summary>
        /// Applies the completion through InMenuStory, then reloads the active scene so the menu is
        /// rebuilt from it.
        /// </summary>
        private static void LevelCheat(LevelSelector.Completion completion)
        {
            InMenuStory.Instance.CheatCurrentLevelCompletion(completion);
            ReloadScene();
        }
        
        private static void WallCheat(LevelSelector.Completion completion)
        {
            InMenuStory.Instance.CheatCurrentWallCompletion(completion);
            ReloadScene();
        }
        
        public static void RestartGame()
        {
            SceneManager.LoadScene("init");
        }
        
        public static void DeleteDebugMarkerFile()
        {
            if (System.IO.File.Exists(GameMode.CheatFile()))
            {
                System.IO.File.Delete(GameMode.CheatFile());
            }
        }

        public static void ClearBackup()
        {
            if (HasBackup())
            {
                System.IO.File.Delete(Story.ProgressionFile + ".backup");
            }
        }

        /// <summary>
        /// Locks everything, overwrites the progression file with the backup, deletes the backup
        /// and reloads. Without a backup nothing happens.
        /// </summary>
        public static void FromBackup()
        {
            if (HasBackup())
            {
                InMenuStory.Instance.LockAll();
                System.IO.File.Copy(Story.ProgressionFile + ".backup", Story.ProgressionFile, true);
                ClearBackup();
                ReloadScene();
            }
        }

        public static void ReloadScene()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        public static bool HasBackup()
        {
            return System.IO.File.Exists(Story.ProgressionFile + ".backup");
        }

        /// <summary>
        /// File.Copy without the overwrite flag throws if a backup already exists, so call
        /// ClearBackup first to replace one.
        /// </summary>
        public static void BackupProgression()
        {
            System.IO.File.Copy(Story.ProgressionFile, Story.ProgressionFile + ".backup");
        }

        public static void LockAll()
        {
            InMenuStory.Instance.LockAll();
            ReloadScene();
        }
        
        public static void UnlockAll()
        {
            Debug.Log("unlocking everything");
            InMenuStory.Instance.UnlockAllLevels();
            InMenuStory.Instance.UnlockAllGuns();
            InMenuStory.Instance.UnlockAllSa();
            InMenuStory.Instance.UnlockMaxUpgrades();
            ReloadScene();
        }
    }

    /// <summary>
    /// Matches one word letter by letter. Example with debug: d, e and b, each within a second of
    /// the last, bring _index to 3. A wait of more than a second before u resets it to 0, so u is
    /// compared with d and fails.
    /// </summary>
    internal class CheatCode
    {
        /// <summary>
        /// Seconds allowed between matched letters before progress starts over.
        /// </summary>
        private const float MaxDelay = 1f;
        
        private int _index;
        private float _lastKeyTimestamp;
        private string _code;
        private Action _onSuccess;

        public CheatCode(string code, Action successAction)
        {
            _code = code.ToLower();
            _onSuccess = successAction;
        }

        public bool Input(string key, float timestamp)
        {
            // The timeout check comes before the compare, so a late key is tested as a new first
            // letter.
            if (_index > 0 && timestamp - _lastKeyTimestamp > MaxDelay)
            {
                _index = 0;
            }

            if (key == _code.Substring(_index, 1))
            {
                _index++;
                _lastKeyTimestamp = timestamp;
                // On the last letter the action runs, then progress resets so the same word can
                // fire again.
                if (_index == _code.Length)
                {
                    _onSuccess();
                    _index = 0;
                    _lastKeyTimestamp = 0f;
                    Debug.Log("Cheat: " + _code);
                    return true;
                }
            }
            else
            {
                // Any key that does not match drops all progress.
                _index = 0;
                _lastKeyTimestamp = 0f;
            }

            return false;
        }
    }
}
