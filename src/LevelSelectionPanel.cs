/*
 * Builds the square level icons for one wall inside a grid. It sizes the cells and the content
 * height from the level count. Levels after the first one whose required level is unfinished are
 * marked as locked by a boss. Every time the panel is enabled, it selects the level the player
 * should play next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionPanel : MonoBehaviour
{
    public GameObject LevelIconPrefab;
    public GameObject BossIconPrefab;
    public GameObject Content;
    public Text UITextName;

    public int NbIconPerLine;
    /// <summary>
    /// Keeps the icons in the order of the sorted levels, which the selection logic depends on.
    /// </summary>
    private readonly LinkedList<LevelSelector> _sortedLevelSelectors = new LinkedList<LevelSelector>();

    private void Start()
    {
        if (NbIconPerLine < 1)
            NbIconPerLine = 1;
    }

    private void OnEnable()
    {
        UnlockAndSelectFirstIncompleteLevel();
    }

    public void CreateSelection(IOrderedEnumerable<JSONValue> levels, InMenuStory story)
    {
        _sortedLevelSelectors.Clear();
        int nbLevels = levels.Count();

        RectTransform rt = (RectTransform)Content.transform;
        GridLayoutGroup gridLayoutGroup = Content.GetComponent<GridLayoutGroup>();

        // Instantiate everything

        // 1) Calculate the size of the elements in the grid
        float width = RectTransformUtility.CalculateRelativeRectTransformBounds(rt).size.x;
        // For example, width 600, left and right padding of 10 each, spacing 20 and 4 icons per
        // line gives 600 - 20 - 60 = 520, so each cell is 130 wide.
        float width2 = width - gridLayoutGroup.padding.left - gridLayoutGroup.padding.right - (NbIconPerLine - 1) * gridLayoutGroup.spacing.x;
        float elemWidth = width2/NbIconPerLine;

        // 2) Calculate the height of the window
        int nbLines = Mathf.CeilToInt((float) nbLevels / NbIconPerLine);
        float height = elemWidth * nbLines + gridLayoutGroup.spacing.y * (nbLines - 1) + gridLayoutGroup.padding.top + gridLayoutGroup.padding.bottom;
        gridLayoutGroup.cellSize = new Vector2(elemWidth, elemWidth);
        rt.anchoredPosition = new Vector2(0, 0);
        rt.sizeDelta = new Vector2(0, height);

        // Once set, the flag stays true, so every later level on the wall is also locked by the
        // boss.
        bool bossWasHit = false;
        int i = 0;
        foreach (var level in levels)
        {
            var completion = story.LevelCompletion(level.Obj);
            if (!bossWasHit
                && level.Obj.ContainsKey("required")
                && level.Obj["required"].Str != String.Empty)
            {
                JSONObject requiredLevel = story.FindLevelById(level.Obj["required"].Str);
                if (requiredLevel != null)
                {
                    LevelSelector.Completion reqCompletion = story.LevelCompletion(requiredLevel);
                    if (reqCompletion == LevelSelector.Completion.INCOMPLETE)
                        bossWasHit = true;
                }
            }
            i++;
            CreateIcon(level.Obj, completion, bossWasHit, i);
        }

        // The panel starts hidden. Enabling it later through the wall toggle runs OnEnable, which
        // picks the level.
        gameObject.SetActive(false);
    }

    private void CreateIcon(JSONObject level, LevelSelector.Completion completion, bool lockedByBoss, int lvlNum)
    {
        const bool isBossTrue = true;
        GameObject instance;
        // Boss levels use the boss prefab, are named with a _boss suffix and get no number label.
        bool isBoss = level.ContainsKey("boss") && level["boss"].Boolean == isBossTrue;
        if (isBoss)
        {
            instance = Instantiate(BossIconPrefab);
        }
        else
        {
            instance = Instantiate(LevelIconPrefab);
        }

        RectTransform instanceRt = instance.GetComponent<RectTransform>();
        instanceRt.SetParent(Content.transform, false);
        
        LevelSelector sel = instance.GetComponent<LevelSelector>();
        sel.LevelName = level["levelfile"].Str;
        _sortedLevelSelectors.AddLast(sel);
        
        Toggle toggle = instance.GetComponentInChildren<Toggle>();
        toggle.isOn = false;
        // All icons join the ToggleGroup found above this panel, so only one level can be on at a
        // time.
        toggle.group = GetComponentInParent<ToggleGroup>();

        instance.name = "Level_" + lvlNum + (isBoss ? "_boss" : String.Empty);
        if (isBoss)
            sel.Setup(completion, lockedByBoss);
        else
            sel.Setup(completion, lockedByBoss, lvlNum);
    }

    public void UpdateText(string text)
    {
        UITextName.text = text;
    }

    /// <summary>
    /// There are three fallbacks, in order. First, it unlocks and selects the first incomplete
    /// level not locked by a boss. Failing that, it selects the level just before the first
    /// boss-locked level. Failing that, it selects the last level.
    /// </summary>
    private void UnlockAndSelectFirstIncompleteLevel()
    {
        if (_sortedLevelSelectors == null || _sortedLevelSelectors.Count == 0)
            return;
        
        foreach (LevelSelector level in _sortedLevelSelectors)
        {
            if (level.LevelCompletion != LevelSelector.Completion.INCOMPLETE
                || level.LevelInteractionState == LevelSelector.InteractionState.UNCOMPLETE_LOCKED_BY_BOSS)
            {
                // Levels passed over are switched off, so only the chosen one stays on.
                level.UnSelectLevel();
                continue;
            }

            level.Unlock();
            level.SelectLevel();
            return;
        }
        // we haven't found any incomplete level
        LevelSelector previousLevel = null;
        foreach (LevelSelector level in _sortedLevelSelectors)
        {
            // Needing a previous level means a boss lock on the very first icon never matches
            // here.
            if (previousLevel != null && level.LevelInteractionState == LevelSelector.InteractionState.UNCOMPLETE_LOCKED_BY_BOSS)
            {
                previousLevel.SelectLevel();
                return;
            }
            previousLevel = level;
        }
        // we reached last level of wall
        LevelSelector lastLevel = _sortedLevelSelectors.Last.Value;
        lastLevel.SelectLevel();
    }
}
