/*
 * Runs the upgrade screen. Once the story is loaded it builds one UpgradeData per child UpgradeDot
 * and one persistent timer per upgrade, both keyed by the upgrade's name id, and connects dot
 * clicks, timer completions and confirmed purchases to state changes. A confirmed purchase in
 * ReadyForNext starts a timer and moves the upgrade to Upgrading. When the timer fires, the
 * upgrade moves to ReadyForValidation. A further confirmation, whether a validation or a paid
 * skip, unlocks the upgrade and returns it to ReadyForNext. Each status change raises
 * UpgradeUpdated, so every ItemAvailable can re-evaluate its notification.
 */
using System;
using System.Linq;
using Init.Story;
using Player;
using UnityEngine;

namespace UI.GunFactory
{
    public class UiUpgrades : MonoBehaviour
    {
        public GameObject TutoArrow;
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check. The arguments are
        /// the upgrade, its new state, and whether a research team is free.
        /// </summary>
        public event Action<Upgrade, UpgradeStatus.State, bool> UpgradeUpdated = (_, __, ___) => { };

        private UpgradesParentPanel _uiParentPanel;

        private UpgradeDot[] _uiUpgradeDots;
        private UpgradeData[] _allUpgradeData;

        private Upgrades _upgradesInfo;

        private GameFramework.Timers.PersistantTimerList _persistantTimers;

        private void Start()
        {
            _uiUpgradeDots = GetComponentsInChildren<UpgradeDot>(true);
            _uiParentPanel = GetComponentInChildren<UpgradesParentPanel>(true);

            // If the story finished loading before Start, this initialises immediately; the
            // subscription below covers a story that loads later.
            if (MainMenu.InMenuStory.Instance.IsStoryLoaded)
            {
                OnStoryLoaded();
            }
            Story.StoryLoaded += OnStoryLoaded;
        }

        private void OnDestroy()
        {
            // The null checks are needed because OnStoryLoaded may never have run, which leaves
            // the timer list unset.
            DeregisterFromUpgradeEvents();
            Story.StoryLoaded -= OnStoryLoaded;
        }

        private void OnStoryLoaded()
        {
            _upgradesInfo = new Upgrades(Story.Instance.StoryJson(), Story.Instance.Progression);

            foreach (UpgradeDot upgradeDot in _uiUpgradeDots)
            {
                ItemAvailable itemAvailable = upgradeDot.GetComponentInChildren<ItemAvailable>();
                itemAvailable.Initialize(_upgradesInfo, upgradeDot.Id);
                // Each ItemAvailable is subscribed before CreateUpgradesFromDots, so the initial
                // UpgradeUpdated calls made there already reach it.
                UpgradeUpdated += itemAvailable.EnableNotificationIfNeeded;
            }
            
            // The order matters here. The timers are named from _allUpgradeData, and
            // RegisterToUpgradeEvents subscribes to _persistantTimers, so each step needs the one
            // before it.
            CreateUpgradesFromDots();
            CreateUpgradeTimers();

            RegisterToUpgradeEvents();
            Refresh();

            _uiParentPanel.Initialize(_upgradesInfo, ResearchTeamAvailable);
            // Timers are loaded only after OnTimerTriggered is subscribed, so any trigger raised
            // while they load is still handled.
            _persistantTimers.LoadAllTimers();
        }

        /// <summary>
        /// Pulls the current cost, level and research time into every UpgradeData, then has each
        /// dot redraw its level gauge.
        /// </summary>
        private void Refresh()
        {
            RefreshData();
            foreach (UpgradeDot upgradeDot in _uiUpgradeDots)
            {
                upgradeDot.Reload(Data(upgradeDot.Id));
            }
        }

        private void RegisterToUpgradeEvents()
        {
            foreach (UpgradeDot uiUpgradeDot in _uiUpgradeDots)
            {
                uiUpgradeDot.UpgradeDotClicked += OnUpgradeDotClicked;
            }
            _persistantTimers.TimerTriggered += OnTimerTriggered;
            _uiParentPanel.BuyConfirmed += OnBuyConfirmed;
        }

        private void DeregisterFromUpgradeEvents()
        {
            foreach (UpgradeDot uiUpgradeDot in _uiUpgradeDots)
            {
                uiUpgradeDot.UpgradeDotClicked -= OnUpgradeDotClicked;
            }
            if (_persistantTimers != null)
            {
                _persistantTimers.TimerTriggered -= OnTimerTriggered;
            }
            
            if (_uiParentPanel != null)
            {
                _uiParentPanel.BuyConfirmed -= OnBuyConfirmed;
            }
        }

        private void CreateUpgradesFromDots()
        {
            // Entries are filled in the same order as _uiUpgradeDots.
            _allUpgradeData = new UpgradeData[_uiUpgradeDots.Length];

            var i = 0;
            foreach (UpgradeDot upgradeDot in _uiUpgradeDots)
            {
                Upgrade upgradeId = upgradeDot.Id;
                string nameId = Upgrades.NameId(upgradeId);
                string name = _upgradesInfo.Name(upgradeId);
                string description = _upgradesInfo.Description(upgradeId);
                int maxLevel = _upgradesInfo.MaxLevel(upgradeId);

                var upgradeData = new UpgradeData(nameId, name, description, upgradeDot.Icon, maxLevel);

                _allUpgradeData[i] = upgradeData;
                
                // The state passed here was read from stored preferences by the UpgradeData
                // constructor. ResearchTeamAvailable runs while the array is only partly filled,
                // which is why the counting helpers skip null entries.
                UpgradeUpdated(upgradeDot.Id, upgradeData.State, ResearchTeamAvailable());
                i++;
            }
        }

        private void CreateUpgradeTimers()
        {
            // Timers use the upgrade name id, so timer names, stored status keys and Data lookups
            // all share one key per upgrade.
            string[] timerNames = _allUpgradeData.Select(data => data.NameId).ToArray();
            _persistantTimers = gameObject.AddComponent<GameFramework.Timers.PersistantTimerList>();
            _persistantTimers.CreateAllTimers(timerNames);
        }

        private void OnTimerTriggered(string nameId)
        {
            Upgrade upgrade = Upgrades.FromId(nameId);
            UpdateStatus(upgrade, UpgradeStatus.State.ReadyForValidation);
            Refresh();
            _uiParentPanel.OnTimerCompleted(nameId);
        }

        private void OnUpgradeDotClicked(GameObject navigationItem, Upgrade upgrade, bool enabled)
        {
            if (enabled)
            {
                string nameId = Upgrades.NameId(upgrade);
                // The panel receives this upgrade's own timer so it can show the countdown and
                // work out the skip cost.
                _uiParentPanel.ShowUpgrade(navigationItem, Data(upgrade), _persistantTimers.Get(nameId));
            }
            else
            {
                _uiParentPanel.Hide();
            }
        }

        private void OnBuyConfirmed(Upgrade upgrade)
        {
            UpgradeData data = Data(upgrade);

            // ReadyForNext means a fresh purchase, so a research timer starts. Any other state
            // means the level is being completed, either by validating a finished timer or by a
            // paid skip while Upgrading.
            if (data.State == UpgradeStatus.State.ReadyForNext)
            {
                var timeToResearch = _upgradesInfo.ResearchTime(upgrade);
                var upgradeNameId = Upgrades.NameId(upgrade);
                _persistantTimers.StartTimer(upgradeNameId, timeToResearch);
                UpdateStatus(upgrade, UpgradeStatus.State.Upgrading);
                _uiParentPanel.RefreshUpgrade();
            }
            else
            {
                MainMenu.InMenuStory.Instance.Unlock(upgrade);
                UpdateStatus(upgrade, UpgradeStatus.State.ReadyForNext);
                Refresh();
                _uiParentPanel.RefreshUpgrade();
                TutoArrow.SetActive(false);

                // Cancel timer if it was a skip:
                _persistantTimers.CancelTimer(data.NameId);
            }
        }

        private void RefreshData()
        {
            foreach (UpgradeData upgradeData in _allUpgradeData)
            {
                Upgrade upgrade = Upgrades.FromId(upgradeData.NameId);
                Price cost = _upgradesInfo.Cost(upgrade);
                int level = _upgradesInfo.CurrentLevel(upgrade);
                int ttr = _upgradesInfo.ResearchTime(upgrade);
                
                upgradeData.Set(cost, level, ttr);
            }
        }

        private void UpdateStatus(Upgrade upgrade, UpgradeStatus.State status)
        {
            UpgradeData data = Data(upgrade);
            data.Set(status);

            UpgradeUpdated(upgrade, status, ResearchTeamAvailable());
        }

        private UpgradeData Data(Upgrade upgrade)
        {
            // Single throws when no entry or more than one entry matches, so every upgrade looked
            // up must belong to exactly one dot.
            return _allUpgradeData.Single(data => data.NameId == Upgrades.NameId(upgrade));
        }

        public bool AnyUpgradeAffordable()
        {
            bool storyLoaded = Story.Instance.IsStoryLoaded;
            // Returns false until the story is loaded.
            return storyLoaded && _allUpgradeData.Any(upgrade => upgrade != null 
                                                               && ItemAvailable.CanBeBought(_upgradesInfo, Upgrades.FromId(upgrade.NameId)));
        }

        public bool AnyUpgradeCompleted()
        {
            return _allUpgradeData.Any(upgrade => upgrade != null && upgrade.State == UpgradeStatus.State.ReadyForValidation);
        }

        private int NbUpgradesInProgress()
        {
            return _allUpgradeData.Count(upgrade => upgrade != null && upgrade.State == UpgradeStatus.State.Upgrading);
        }

        public bool ResearchTeamAvailable()
        {
            // The research team level value is truncated to an int. For example, with 2 teams and
            // 2 upgrades in Upgrading, this returns false.
            var researchTeams = (int) _upgradesInfo.CurrentValue(Upgrade.ResearchTeams);
            return researchTeams > NbUpgradesInProgress();
        }

        public static int CostToSkip(float remainingTime)
        {
            // Worked examples: a remaining time of 3600 gives sqrt 60 times 0.1, which is 6. A
            // remaining time of 101 gives about 1.005, which rounds up to 2. A remaining time of 0
            // gives 0.
            float cost = Mathf.Sqrt(remainingTime) * 0.1f;
            
            return (int) Mathf.Ceil(cost);
        }
    }
}
