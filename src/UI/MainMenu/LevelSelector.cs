/*
 * Drives one level icon. It holds the level's medal completion and interaction state, keeps its
 * toggle's interactable flag and medal sprite matched to that state, and writes the chosen level's
 * file name into the persisted SelectedLevel. Setup must run after Awake, because the state setter
 * uses the cached toggle.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace UI.MainMenu
{
    public class LevelSelector : MonoBehaviour
    {
        /// <summary>
        /// Ordered from worst to best, and the panel compares these values with &lt; to find the
        /// least completed level.
        /// </summary>
        public enum Completion
        {
            INCOMPLETE,
            BRONZE,
            SILVER,
            GOLD
        }

        public enum InteractionState
        {
            COMPLETE_PLAYABLE,
            UNCOMPLETE_PLAYABLE,
            UNCOMPLETE_LOCKED,
            UNCOMPLETE_LOCKED_BY_BOSS
        }

        
        [HideInInspector]
        public string LevelName;
        public Image Medal;

        private InteractionState _levelInteractionState = InteractionState.UNCOMPLETE_LOCKED_BY_BOSS;

        private Toggle _toggle;

        public Completion LevelCompletion { get; private set; }


        public MedalPack Medals;

        /// <summary>
        /// Only the two playable states make the toggle interactable, and every assignment also
        /// refreshes the medal.
        /// </summary>
        public InteractionState LevelInteractionState
        {
            get { return _levelInteractionState; }
            set
            {
                _levelInteractionState = value;

                bool interactable = _levelInteractionState == InteractionState.COMPLETE_PLAYABLE ||
                                    _levelInteractionState == InteractionState.UNCOMPLETE_PLAYABLE;

                _toggle.interactable = interactable;

                SetMedal();
            }
        }

        private void Awake()
        {
            _toggle = GetComponentInChildren<Toggle>();
        }

        /// <summary>
        /// Expects an exact enum name such as "GOLD", and Enum.Parse throws on any other text.
        /// </summary>
        public static Completion Parse(string completion)
        {
            return (Completion) Enum.Parse(typeof (Completion), completion);
        }

        /// <summary>
        /// Writes the number into the first Text found among the children.
        /// </summary>
        public void Setup(Completion completion, bool lockedByBoss, int levelNum)
        {
            Setup(completion, lockedByBoss);

            // If level is locked by boss, do not write the level num since it is not known
            if (LevelInteractionState == InteractionState.UNCOMPLETE_LOCKED_BY_BOSS)
            {
                return;
            }

            var levelNumField = gameObject.GetComponentInChildren<Text>();
            levelNumField.text = "" + levelNum;
        }

        /// <summary>
        /// Any medal makes the level COMPLETE_PLAYABLE regardless of lockedByBoss. An incomplete
        /// level starts in one of the two locked states and becomes playable only through Unlock.
        /// </summary>
        public void Setup(Completion completion, bool lockedByBoss)
        {
            LevelCompletion = completion;

            _toggle.isOn = false;

            if (completion == Completion.INCOMPLETE)
            {
                LevelInteractionState = lockedByBoss ? InteractionState.UNCOMPLETE_LOCKED_BY_BOSS : InteractionState.UNCOMPLETE_LOCKED;
            }
            else
            {
                LevelInteractionState = InteractionState.COMPLETE_PLAYABLE;
            }
        }

        /// <summary>
        /// Completed levels stay COMPLETE_PLAYABLE, and every other state becomes
        /// UNCOMPLETE_PLAYABLE.
        /// </summary>
        public void Unlock()
        {
            if (LevelInteractionState != InteractionState.COMPLETE_PLAYABLE)
            {
                LevelInteractionState = InteractionState.UNCOMPLETE_PLAYABLE;
            }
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

        /// <summary>
        /// Records this level only when its toggle is on, so turning the toggle off leaves
        /// SelectedLevel unchanged.
        /// </summary>
        public void OnSelectionChanged()
        {
            if (_toggle.isOn)
            {
                SelectedLevel = LevelName;
            }
        }

        /// <summary>
        /// A medal completion picks the sprite directly. Only INCOMPLETE levels fall through to the
        /// state: both the unlocked and the plain-locked states show the uncomplete medal, and
        /// boss-locked shows the locked one.
        /// </summary>
        private void SetMedal()
        {
            switch (LevelCompletion)
            {
                case Completion.GOLD:
                    Medal.sprite = Medals.GoldMedal;
                    break;
                case Completion.SILVER:
                    Medal.sprite = Medals.SilverMedal;
                    break;
                case Completion.BRONZE:
                    Medal.sprite = Medals.BronzeMedal;
                    break;
                default:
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
                    break;
            }
        }

        /// <summary>
        /// Kept in PlayerPrefs, so it lasts beyond the scene and the session. It is empty until a
        /// level is selected.
        /// </summary>
        public static string SelectedLevel
        {
            get { return PlayerPrefs.GetString("SelectedLevel", string.Empty); }
            set { PlayerPrefs.SetString("SelectedLevel", value); }
        }
    
    }
}
