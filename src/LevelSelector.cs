/*
 * Represents one level icon. It stores the level's medal and how the player can interact with it,
 * and shows both through the toggle and medal image. Setup derives the state from the completion
 * and the boss lock. Unlock opens an incomplete level, and selecting the icon writes its level
 * name to PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour
{
    public enum Completion
    {
        /// <summary>
        /// Only INCOMPLETE means unfinished; any medal counts as completed.
        /// </summary>
        INCOMPLETE = 0, BRONZE, SILVER, GOLD
    }

    public enum InteractionState
    {
        COMPLETE_PLAYABLE = 0, UNCOMPLETE_PLAYABLE, UNCOMPLETE_LOCKED, UNCOMPLETE_LOCKED_BY_BOSS
    }

    public static string SelectedLevel
    {
        // Persisted in PlayerPrefs, with an empty string meaning no level has been selected yet.
        get { return PlayerPrefs.GetString("SelectedLevel", String.Empty); }
        set { PlayerPrefs.SetString("SelectedLevel", value); }
    }

    [HideInInspector]
    public string LevelName;

    public Image Medal;

    public Completion LevelCompletion { get; private set; }

    private Toggle _toggle;

    private InteractionState _levelInteractionState =
        InteractionState.UNCOMPLETE_LOCKED_BY_BOSS;
    public InteractionState LevelInteractionState
    {
        get { return _levelInteractionState; }
        // Only the two playable states leave the toggle interactable. The setter needs _toggle
        // from Awake and refreshes the medal on every change.
        set
        {
            _levelInteractionState = value;
            bool unlocked = _levelInteractionState == InteractionState.COMPLETE_PLAYABLE
                            || _levelInteractionState == InteractionState.UNCOMPLETE_PLAYABLE;
            _toggle.interactable = unlocked;
            SetMedal();
        }
    }

    public MedalPack Medals;

    void Awake()
    {
        _toggle = GetComponentInChildren<Toggle>();
    }
    
    public static Completion Parse(String completion)
    {
        // Enum.Parse matches the exact member name and throws on any other string.
        return (Completion) Enum.Parse(typeof (Completion), completion);
    }

    public void Setup(LevelSelector.Completion completion, bool lockedByBoss, int levelNum)
    {
        Setup(completion, lockedByBoss);
        // Icons locked by a boss keep their text unchanged instead of showing the level number.
        if (LevelInteractionState == InteractionState.UNCOMPLETE_LOCKED_BY_BOSS)
            return;
        Text t = gameObject.GetComponentInChildren<Text>();
        t.text = String.Empty + levelNum;
    }

    public void Setup(LevelSelector.Completion completion, bool lockedByBoss)
    {        
        // An incomplete level starts locked, or boss-locked when lockedByBoss is set. Any medal
        // makes it COMPLETE_PLAYABLE.
        LevelCompletion = completion;
        _toggle.isOn = false;
        if (completion == Completion.INCOMPLETE)
        {
            LevelInteractionState = lockedByBoss
                ? InteractionState.UNCOMPLETE_LOCKED_BY_BOSS
                : InteractionState.UNCOMPLETE_LOCKED;
            return;
        }
        LevelInteractionState = InteractionState.COMPLETE_PLAYABLE;
    }

    public void Unlock()
    {
        // Completed levels keep COMPLETE_PLAYABLE; every other state becomes UNCOMPLETE_PLAYABLE.
        if (LevelInteractionState != InteractionState.COMPLETE_PLAYABLE)
            LevelInteractionState = InteractionState.UNCOMPLETE_PLAYABLE;
    }

    public void SelectLevel()
    {
        _toggle.isOn = true;
        SelectedLevel = LevelName;
    }

    public void UnSelectLevel()
    {
        _toggle.isOn = false;
    }

    public void OnSelectionChanged()
    {
        // Only the toggle being switched on writes the selection, so switching off leaves the
        // saved level as it was.
        if (_toggle.isOn)
            SelectedLevel = LevelName;
    }

    private void SetMedal()
    {
        // A medal always takes priority. The interaction state picks the sprite only for
        // incomplete levels.
        switch (LevelCompletion)
        {
            case Completion.GOLD:
                Medal.sprite = Medals.GoldMedal;
                return;
            case Completion.SILVER:
                Medal.sprite = Medals.SilverMedal;
                return;
            case Completion.BRONZE:
                Medal.sprite = Medals.BronzeMedal;
                return;
        }

        switch (LevelInteractionState)
        {
            case InteractionState.UNCOMPLETE_PLAYABLE:
                Medal.sprite = Medals.UncompleteMedal;
                break;
            case InteractionState.UNCOMPLETE_LOCKED:
                Medal.sprite = Medals.UncompleteMedal;
                break;
            case InteractionState.UNCOMPLETE_LOCKED_BY_BOSS:
                Medal.sprite = Medals.LockedMedal;
                break;
        }
    }
}
