/*
 * Keeps a pause panel and a main panel mutually exclusive: Start hides the pause panel, Pause
 * shows it and hides the main one, and Resume does the reverse.
 */
namespace Common
{
    using UnityEngine;

    public class PauseMenu : MonoBehaviour
    {
        public RectTransform PausePanel;
        public RectTransform MainPanel;

        void Start()
        {
            PausePanel.gameObject.SetActive(false);
        }

        private void Pause()
        {
            PausePanel.gameObject.SetActive(true);
            MainPanel.gameObject.SetActive(false);
        }
        
        private void Resume()
        {
            PausePanel.gameObject.SetActive(false);
            MainPanel.gameObject.SetActive(true);
        }
    }
}
