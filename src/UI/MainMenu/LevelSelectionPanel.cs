/*
 * Builds the grid of level icons for one wall and wires their keyboard and gamepad navigation.
 * CreateSelection receives the wall's ordered levels, creates one icon per level, links the
 * toggles as a grid and hides the panel. Each later enable unlocks and selects the least completed
 * level and links the outside items to the first and last toggles. Both private lists keep the
 * icons in level order, and the navigation indices and the first-level fallback rely on that
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Init;
using Init.Story;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Common;

namespace UI.MainMenu
{
    using Navigation = UnityEngine.UI.Navigation;

    public class LevelSelectionPanel : MonoBehaviour
    {
        public GameObject LevelIconPrefab;
        public GameObject BossIconPrefab;
        public GameObject Content;
        public Text UITextName;
        /// <summary>
        /// Icons per grid row, which sets the up/down and row-start links. Start raises values
        /// below 1 to 1.
        /// </summary>
        public int NbIconPerLine;

        public Selectable[] IncomingNavigationItems;
        public Selectable OutcomingNavigationItem;

        private readonly LinkedList<LevelSelector> _sortedLevelSelectors = new LinkedList<LevelSelector>();
        private readonly List<Toggle> _sortedLevelToggles = new List<Toggle>();

        private void Start()
        {
            if (NbIconPerLine < 1)
            {
                NbIconPerLine = 1;
            }
        }

        private void OnEnable()
        {
            UnlockAndSelectFirstIncompleteLevel();
            SetExternalNavigation();
        }

        public void CreateSelection(IOrderedEnumerable<JSONValue> levels, InMenuStory story)
        {
            _sortedLevelSelectors.Clear();
            _sortedLevelToggles.Clear();

            int nbIcons = levels.Count();
            // Rows are rounded up, so 7 levels at 3 per row give 3 rows.
            int nbLines = Mathf.CeilToInt((float)nbIcons / NbIconPerLine);

            var rectTransform = (RectTransform)Content.transform;
            var gridLayout = Content.GetComponent<GridLayoutGroup>();

            float panelWidth = RectTransformUtility.CalculateRelativeRectTransformBounds(rectTransform).size.x;
            float contentWidth = panelWidth - gridLayout.padding.left - gridLayout.padding.right - ((NbIconPerLine - 1) * gridLayout.spacing.x);
            float iconSize = contentWidth / NbIconPerLine;

            float panelHeight = (iconSize * nbLines) + gridLayout.spacing.y * (nbLines - 1) + gridLayout.padding.top + gridLayout.padding.bottom;

            bool lockedByBoss = false;
            int i = 0;

            foreach (var level in levels)
            {
                // lockedByBoss never resets. Once one level is not unlocked, it and every later
                // icon are built as locked by boss, so unlocked, unlocked, locked, unlocked marks
                // the last two.
                bool pass = story.IsLevelUnlocked(level);
                lockedByBoss |= !pass;
                // Incremented before use, so the numbers shown on icons start at 1.
                i++;
                LevelSelector.Completion completion = story.LevelCompletion(level.Obj);
                CreateIcon(level.Obj, completion, lockedByBoss, i);
            }

            SetInternalNavigation();

            GetComponentInChildren<GridLayoutExpender>().Refresh();

            // Enabling the panel later triggers OnEnable, which picks and selects a level.
            gameObject.SetActive(false);
        }

        private void CreateIcon(JSONObject level, LevelSelector.Completion completion, bool lockedByBoss, int lvlNum)
        {
            // A missing "boss" key counts as a normal level.
            bool boss = level.ContainsKey("boss") && level["boss"].Boolean;
            GameObject newLevelIcon;
            if (boss)
            {
                newLevelIcon = Instantiate(BossIconPrefab);
            }
            else
            {
                newLevelIcon = Instantiate(LevelIconPrefab);
            }
            

            var rectTransform = newLevelIcon.GetComponent<RectTransform>();

            // Passing false keeps the prefab's local values so that the grid layout places the
            // icon.
            rectTransform.SetParent(Content.transform, false);

            var levelSelector = newLevelIcon.GetComponent<LevelSelector>();
            levelSelector.LevelName = level["levelfile"].Str;
            _sortedLevelSelectors.AddLast(levelSelector);

            var toggle = newLevelIcon.GetComponentInChildren<Toggle>();
            toggle.isOn = false;
            // Joins the ToggleGroup on this object or a parent, so only one level toggle is on at
            // a time.
            toggle.group = GetComponentInParent<ToggleGroup>();
            var navigation = toggle.navigation;
            // Explicit mode means only the links set in SetInternalNavigation apply.
            navigation.mode = Navigation.Mode.Explicit;
            toggle.navigation = navigation;

            _sortedLevelToggles.Add(toggle);

            // Produces names such as "Level_3", or "Level_3_boss" for a boss.
            newLevelIcon.name = "Level_" + lvlNum + (boss ? "_boss" : string.Empty);

            // Boss icons get no level number.
            if (boss)
            {
                levelSelector.Setup(completion, lockedByBoss);
            }
            else
            {
                levelSelector.Setup(completion, lockedByBoss, lvlNum);
            }
        }

        public void UpdateText(string text)
        {
            UITextName.text = text;
        }

        /// <summary>
        /// Picks the first icon with the lowest completion: GOLD, SILVER, INCOMPLETE, INCOMPLETE
        /// selects the third, and GOLD, SILVER, GOLD selects the second. If every icon is GOLD, the
        /// first is chosen. All icons are unselected first, and the chosen one is made playable
        /// before it is selected.
        /// </summary>
        private void UnlockAndSelectFirstIncompleteLevel()
        {
            if (_sortedLevelSelectors == null || _sortedLevelSelectors.Count == 0)
            {
                return;
            }

            LevelSelector toSelect = null;
            LevelSelector.Completion maxedCompletion = LevelSelector.Completion.GOLD;

            // Find the first uncompleted level
            foreach (var icon in _sortedLevelSelectors)
            {
                icon.UnSelectLevel();
                // The strict comparison keeps the earliest icon among equal completions.
                if (icon.LevelCompletion < maxedCompletion)
                {
                    maxedCompletion = icon.LevelCompletion;
                    toSelect = icon;
                }
            }

            // If there are no incompleted level, select the first
            if (maxedCompletion == LevelSelector.Completion.GOLD)
            {
                toSelect = _sortedLevelSelectors.First.Value;
            }

            toSelect.Unlock();
            toSelect.SelectLevel();
        }

        /// <summary>
        /// Links each toggle to its grid neighbours. With 4 per row and 10 toggles, index 5 gets
        /// left 4, right 6, up 1 and down 9. Index 7 has no index 11 below, so its down link goes
        /// to OutcomingNavigationItem.
        /// </summary>
        private void SetInternalNavigation()
        {
            if (_sortedLevelToggles.Count == 0) { return; }

            for (int i = 0; i < _sortedLevelToggles.Count; ++i)
            {
                Toggle toggle = _sortedLevelToggles[i];
                Navigation navigation = toggle.navigation;

                if (i - 1 >= 0)
                {
                    navigation.selectOnLeft = _sortedLevelToggles[i - 1];
                }

                if (i + 1 < _sortedLevelToggles.Count)
                {
                    navigation.selectOnRight = _sortedLevelToggles[i + 1];
                }

                if (i - NbIconPerLine >= 0)
                {
                    navigation.selectOnUp = _sortedLevelToggles[i - NbIconPerLine];
                }

                if (i + NbIconPerLine < _sortedLevelToggles.Count)
                {
                    navigation.selectOnDown = _sortedLevelToggles[i + NbIconPerLine];
                }
                else
                {
                    navigation.selectOnDown = OutcomingNavigationItem;
                }

                // At the start of each row, the left link moves from the previous toggle to the
                // first incoming item that is active and enabled. If no such item exists, the
                // previous-toggle link stays.
                if (i%NbIconPerLine == 0)
                {
                    int j = 0;
                    for (; IncomingNavigationItems.Length > j && (!IncomingNavigationItems[j].IsActive() || !IncomingNavigationItems[j].enabled); j++)
                    {
                        // just looking for the element that is active
                    }

                    if (IncomingNavigationItems.Length > 0 && j < IncomingNavigationItems.Length)
                    {
                        navigation.selectOnLeft = IncomingNavigationItems[j];
                    }

                }

                toggle.navigation = navigation;
            }
        }


        /// <summary>
        /// Every incoming item gets a right link to the first toggle, whether or not it is active,
        /// and the outgoing item gets an up link to the last toggle.
        /// </summary>
        private void SetExternalNavigation()
        {
            if(_sortedLevelToggles.Count == 0){ return; }

            foreach (Selectable incomingItem in IncomingNavigationItems)
            {
                Navigation navigation = incomingItem.navigation;
                navigation.selectOnRight = _sortedLevelToggles[0];
                incomingItem.navigation = navigation;
            }

            Navigation lastItemNavigation = OutcomingNavigationItem.navigation;
            lastItemNavigation.selectOnUp = _sortedLevelToggles.Last();
            OutcomingNavigationItem.navigation = lastItemNavigation;
        }
    }
}
