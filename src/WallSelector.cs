/*
 * Represents one wall button in the menu. It persists the chosen wall, its scene and its
 * background texture name in PlayerPrefs. It shows or hides the wall's level panel and reports
 * selection changes to listeners such as InMenuStory. It also draws the wall's completion gauge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WallSelector : MonoBehaviour
{
    public delegate void WallSelectedEvent(String levelName, bool selected);
    public WallSelectedEvent OnWallSelected;

    public Texture2D LevelBackground;
    public static String SelectedWall
    {
        get { return PlayerPrefs.GetString("SelectedWall", String.Empty); }
        set { PlayerPrefs.SetString("SelectedWall", value); }
    }

    public static string LevelBackgroundTexture
    {
        get { return PlayerPrefs.GetString("LevelBackgroundTexture", string.Empty); }
        set { PlayerPrefs.SetString("LevelBackgroundTexture", value); }
    }

    [HideInInspector]
    public String Scene;
    public static String SelectedScene
    {
        get { return PlayerPrefs.GetString("SelectedScene", String.Empty); }
        set { PlayerPrefs.SetString("SelectedScene", value); }
    }

    public LevelSelectionPanel LevelSelectionPanel;
    public Toggle LeToggle;
    public GameObject NewWallArrow;

    public Image WallImage;
    public Image CompletionGauge;

    /// <summary>
    /// The toggle starts on only when the saved wall name equals this object's name.
    /// </summary>
    public void Init()
    {
        LeToggle.isOn = SelectedWall == name;
    }

    public void OnSelectionChanged()
    {
        bool value = LeToggle.isOn;
        // The level panel is activated together with the toggle, and its OnEnable picks the level
        // to select.
        LevelSelectionPanel.gameObject.SetActive(value);
        if (value)
        {
            // The saved values are written only when the wall is switched on, so switching off
            // keeps the last choice.
            SelectedWall = name;
            SelectedScene = Scene;
            LevelBackgroundTexture = LevelBackground.name;
            LevelSelectionPanel.UpdateText(name);
        }
        if (OnWallSelected != null)
            OnWallSelected(gameObject.name, value);
    }

    public void SetCompletionPercentage(float current, float total)
    {
        // The fill divides by one less than the total. For example, 19 done of 21 gives 19/20 =
        // 0.95, which is pulled back to 0.9. Values at 0.999 or above are left unchanged.
        CompletionGauge.fillAmount = current / (total-1);
        if (CompletionGauge.fillAmount > 0.9f && CompletionGauge.fillAmount < 0.999f)
            CompletionGauge.fillAmount = 0.9f;
    }
}
