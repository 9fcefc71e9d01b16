/*
 * Pauses the game with Escape or the Start button by swapping a pause panel for the main panel and
 * stopping time through Time.timeScale. A pause request that arrives while time is already stopped
 * is only remembered, and the matching unpause then leaves time stopped instead of resuming it.
 * Awake publishes the component as Instance.
 */
namespace Common
{
    using Player;
    using UI;
    using UnityEngine;

    public class Pause : MonoBehaviour
    {
        public RectTransform PausePanel;
        public RectTransform MainPanel;

        public static Pause Instance { get; private set; }

        private bool _paused;
        private bool _wasPausedBeforePause;
        private bool _allowPauseMenu = true;

        void Awake()
        {
            Instance = this;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && _allowPauseMenu || Input.GetButtonDown("Start") && _allowPauseMenu)
            {
                SwitchPause();
            }
        }

        public void QuitClicked()
        {
            SwitchPause();
            Navigation.Instance.LoadLevel(Navigation.N_Menu);
        }

        public void ContinueClicked()
        {
            SwitchPause();
        }

        public void RetryClicked()
        {
            Navigation.Instance.LoadGameLevel();
        }

        private void SwitchPause()
        {
            _paused = !_paused;
            SetPauseWithUI(_paused);
        }

        public void SetPause(bool paused, bool lockPlayer = true)
        {
            // Unpause after a remembered request: only the flag is cleared, and time and the
            // player lock are left as they were.
            if (!paused && _wasPausedBeforePause)
            {
                // remove the wasPausedBeforePause
                _wasPausedBeforePause = false;
            }
            else if (paused && Time.timeScale < .01f)
            {
                // if the game is already in "pause" mode
                // memorize the  new state and do nothing
                _wasPausedBeforePause = true;
            }
            else
            {
                Time.timeScale = paused ? 0f : 1f;
                _paused = paused;

                if (lockPlayer)
                {
                    SpaceShip.Instance.Lock(paused);
                }
            }
        }

        public void SetPauseWithUI(bool paused)
        {
            SetPause(paused);
            // The panels are swapped whichever branch SetPause took.
            PausePanel.gameObject.SetActive(paused);
            MainPanel.gameObject.SetActive(!paused);
        }
    }
}
