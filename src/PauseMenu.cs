/*
 * Switches between a pause panel and the main panel by activating one and deactivating the other;
 * Start only hides the pause panel.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

    public RectTransform PausePanel;
    public RectTransform MainPanel;

    void Start()
    {
        PausePanel.gameObject.SetActive(false);
    }

    void Pause()
    {
        PausePanel.gameObject.SetActive(true);
        MainPanel.gameObject.SetActive(false);
    }

    void Resume()
    {
        PausePanel.gameObject.SetActive(false);
        MainPanel.gameObject.SetActive(true);
    }
}
