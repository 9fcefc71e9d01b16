/*
 * Drives the main menu's wall and level selection and its shop actions on top of the shared story
 * data. Start reloads the story, then sets up each wall dot: it hides walls whose first level
 * needs an unfinished level, fills in the completion gauge and builds the wall's level panel. Wall
 * and level toggles feed WallSelected and LevelSelected, which show or hide the level panel and
 * defend button. Buy and the unlock and lock helpers change Progression and the metal count, then
 * call Save.
 */
using Boomlagoon.JSON;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InMenuStory : Story
{
    public delegate void ItemBoughtEvent(string itemName);
    /// <summary>
    /// Raised by Buy with the item name, only after the purchase has been applied and saved.
    /// </summary>
    public event ItemBoughtEvent OnItemBought;

    public static InMenuStory Instance { get; private set; }

    public WallSelector[] Dots;

    [HideInInspector]
    public int ActiveLevel;

    [HideInInspector]
    public string ActiveWall;

    public ToggleGroup LevelToggles;
    public ToggleGroup WallToggles;

    public Animator LevelPanelAnimator;
    public Animator DefendButtonAnimator;

    /// <summary>
    /// Runs the base Awake first, then publishes this object as the shared instance used by other
    /// menu scripts.
    /// </summary>
    protected void Awake()
    {
        base.Awake();
        InMenuStory.Instance = this;
    }

    protected void Start()
    {
        // Restart has to run first so the story file is read before the dots query level
        // completion.
        Restart();
        PrepareWallSelectionDots();
    }

    public void Restart()
    {
        // Calls the base Start to reinitialise, then rereads the story file and clears any wall
        // selection.
        base.Start();
        ReadStoryFile();
        UnselectWall();
    }

    private void PrepareWallSelectionDots()
    {
        foreach (WallSelector dot in Dots)
            PrepareDot(dot);
    }

    /// <summary>
    /// Null entries in Dots are skipped, so empty slots in the array are allowed.
    /// </summary>
    private void PrepareDot(WallSelector dot)
    {
        if (dot == null) return;
        dot.OnWallSelected += WallSelected;

        var levelsForWall = GetOrderedLevelsForWall(dot.name);

        // Only the wall's first level gates the whole dot: if the level it requires is still
        // INCOMPLETE, the dot is hidden.
        var firstLevel = levelsForWall.First().Obj;
        if (firstLevel.ContainsKey("required") && firstLevel["required"].Str != String.Empty)
        {
            JSONObject requiredLevel = FindLevelById(firstLevel["required"].Str);
            if (requiredLevel != null)
            {
                LevelSelector.Completion completion = LevelCompletion(requiredLevel);
                if (completion == LevelSelector.Completion.INCOMPLETE)
                    dot.gameObject.SetActive(false);
            }
        }

        // Any medal counts as done, so for 11 levels with 4 medalled the sum is 4.
        int total = levelsForWall.Count();
        int sum = 0;
        foreach (var jsonValue in levelsForWall)
            sum += LevelCompletion(jsonValue.Obj) == LevelSelector.Completion.INCOMPLETE ? 0 : 1;

        // The new-wall arrow shows only while not a single level on this wall has a medal.
        bool wallUncomplete = sum == 0;

        dot.NewWallArrow.SetActive(wallUncomplete);
        dot.SetCompletionPercentage(sum, total);

        dot.LevelSelectionPanel.CreateSelection(levelsForWall, this);

        dot.Scene = Navigation.N_Game;
        dot.Init();
    }

    public void LevelSelected(int levelId)
    {
        if (LevelToggles.AnyTogglesOn())
            ActiveLevel = levelId;
    }

    public void WallSelected(string wallName, bool selected)
    {
        if (WallToggles.AnyTogglesOn())
        {
            LevelPanelAnimator.SetBool("Visible", true);
            ActiveWall = wallName;
            DefendButtonAnimator.SetBool("Visible", true);
        }
        else
        {
            UnselectWall();
        }
    }

    public void UnselectWall()
    {
        ActiveWall = String.Empty;
        LevelPanelAnimator.SetBool("Visible", false);
        DefendButtonAnimator.SetBool("Visible", false);
    }

    /// <summary>
    /// Returns false, with no change, when no item has that name or MetalAvailable is below the
    /// price. An exact match such as 50 metal for a 50 price is enough to buy.
    /// </summary>
    public bool Buy(String text, Double price)
    {
        JSONObject obj = FindItemNamed(text);
        if (obj == null) return false;
        
        if (MetalAvailable < price) return false;

        BuyItem(obj, price);

        if (OnItemBought != null) OnItemBought(text);
        return true;
    }

    private void BuyItem(JSONObject obj, Double price)
    {
        MetalAvailable -= price;
        // The analytics resource-sink event is sent only when the staging story file is not in
        // use.
        if (!StoryUpdater.LoadStagingStoryFile)
            DkAnalyticsSdk.DkAnalytics.ResourceEvent(DkAnalyticsSdk.DkAnalytics.ResourceEventType.Sink, "metal", (int)price, obj["text"].Str);
        // A first purchase adds the item to Progression with 0, so the next line raises it to 1.
        if (!IsUnlocked(obj))
            Progression.Add(obj["id"].Str, 0);
        ProgressForItem(obj).Number += 1;
        Save();
    }

    public void UnlockAllLevels()
    {
        foreach (var level in Levels)
        {
            // Every level is written with the GOLD completion name, and the result is saved once
            // after the loop.
            Progression.Add(level.Obj["id"].Str, LevelSelector.Completion.GOLD.ToString());
        }
        Save();
    }

    public void UnlockAllGuns()
    {
        var weapons = BigGuns;
        foreach (var weapon in weapons)
        {
            var gun = weapon.Obj;
            string name = gun["id"].Str;
            Progression.Add(name, 2);
        }
        Save();
    }

    public void UnlockAllSa()
    {
        var sas = SpecialAbilities;
        foreach (var weapon in sas)
        {
            var gun = weapon.Obj;
            string name = gun["id"].Str;
            Progression.Add(name, 3);
        }
        Save();
    }

    public void UnlockAllUpgrades()
    {
        foreach (var pair in Upgrades)
        {
            string id = pair.Value.Obj["id"].Str;
            Progression.Add(id, 4);
        }
        Save();
    }

    public void LockAllUpgrades()
    {
        foreach (var pair in Upgrades)
        {
            string id = pair.Value.Obj["id"].Str;
            // Only ids already in Progression are removed, so upgrades never bought are skipped.
            if (Progression.Any(p => p.Key == id))
                Progression.Remove(id);
        }
        Save();
    }
}
