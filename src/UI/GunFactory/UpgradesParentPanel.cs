/*
 * Shows the description panel for the selected upgrade and turns a buy click into one of three
 * flows, chosen by state. In ReadyForNext it confirms a purchase after checking money and research
 * teams. In Upgrading it confirms a gem-paid skip, priced from the timer's remaining time, and
 * updates that price live while the box is open. In ReadyForValidation it validates with no popup.
 * Confirmed flows charge through InMenuStory and raise BuyConfirmed, which UiUpgrades turns into a
 * state change. Initialize and ShowUpgrade must have run before BuyClicked, because it relies on
 * the team delegate, the selected upgrade and its timer.
 */
using System;
using GameFramework.Timers;
using Player;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GunFactory
{
    public class UpgradesParentPanel : MonoBehaviour
    {
        public DescriptionPanel DescriptionPanel;

        private Upgrades _upgradesInfo;

        private GameObject _currentNavigationItem;
        private UpgradeData _upgrade;
        private PersistantTimer _timer;
        /// <summary>
        /// Set by UiUpgrades to its ResearchTeamAvailable method, so the check always reflects the
        /// live count of upgrades in progress.
        /// </summary>
        private Func<bool> _researchTeamAvailalbe;
        
        public ConfirmBox ConfirmBox;

        public event Action<Upgrade> BuyConfirmed = upgrade => { };

        private void Start()
        {
            DescriptionPanel.gameObject.SetActive(false);
            ConfirmBox.gameObject.SetActive(false);
        }

        public void Initialize(Upgrades upgradesInfo, Func<bool> researchTeamAvailalbe)
        {
            _researchTeamAvailalbe = researchTeamAvailalbe;
            _upgradesInfo = upgradesInfo;
        }

        public void OnTimerCompleted(string upgradeName)
        {
            // Timers finishing for other upgrades, or while nothing is on display, must not redraw
            // the panel.
            if (_upgrade == null || upgradeName != _upgrade.NameId || !DescriptionPanel.gameObject.activeSelf)
            {
                return;
            }
            
            RefreshUpgrade();
        }

        public void ShowUpgrade(GameObject navigationItem, UpgradeData upgrade, PersistantTimer timer)
        {
            _currentNavigationItem = navigationItem;
            _upgrade = upgrade;
            _timer = timer;
            RefreshUpgrade();
        }

        public void RefreshUpgrade()
        {
            // Re-enables the description panel as well as redrawing it, so calling this also
            // reopens a hidden panel.
            DescriptionPanel.gameObject.SetActive(true);
            DescriptionPanel.Reinit(_upgrade, _timer);
        }

        public void Hide()
        {
            DescriptionPanel.gameObject.SetActive(false);
        }

        public void BuyClicked()
        {
            ConfirmBox.NavigationItemOnClose = _currentNavigationItem;
            
            switch (_upgrade.State)
            {
                case UpgradeStatus.State.ReadyForNext:
                    PopupConfirmUpgradeSale();
                    break;

                case UpgradeStatus.State.Upgrading:
                    PopupConfirmSkipSale();
                    break;
                
                case UpgradeStatus.State.ReadyForValidation:
                    AudioController.Play("MENU_Upgrade FINAL_mono");
                    // Validating a finished upgrade costs nothing, so it skips the confirm box and
                    // goes straight to BuyConfirmed.
                    BuyConfirmed(Upgrades.FromId(_upgrade.NameId));
                    break;
                
                default:
                    // Reached only if State holds a value outside the three declared members.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void PopupConfirmUpgradeSale()
        {
            Price cost = _upgrade.Cost;
            double money = MainMenu.InMenuStory.Instance.AvailableMoney(cost.Currency);
            
            if (money < cost.Value)
            {
                PopupNoMoney(cost.Currency);
                return;
            }

            // The Research Teams upgrade itself skips the free-team check, so more teams can still
            // be bought while every team is busy.
            if (_upgrade.NameId != Upgrades.NameId(Upgrade.ResearchTeams))
            {
                if (!_researchTeamAvailalbe())
                {
                    PopupNoResearchers();
                    return;
                }
            }

            // A level of 0 changes the wording from "upgrade" to "unlock".
            bool firstUnlock = _upgrade.Level == 0;
            
            string text = string.Format(
                "Do you want to {0} {1} for {2} {3}?",
                firstUnlock ? "unlock" : "upgrade",
                _upgrade.Name,
                cost.Value,
                cost.Currency
            );
            
            ConfirmBox.PromptYesNo = text;
            ConfirmBox.OnConfirm += PopupUpgradeConfirmed;
            ConfirmBox.gameObject.SetActive(true);
        }

        private void PopupConfirmSkipSale()
        {
            int cost = SkipCost();
            int gemsAvailable = MainMenu.InMenuStory.Instance.GemsAvailable;
            
            if (gemsAvailable < cost)
            {
                PopupNoMoney(Price.Type.Gems);
                return;
            }
            
            string text = SkipMessage();
            ConfirmBox.PromptYesNo = text;
            ConfirmBox.OnConfirm += PopupSkipConfirmed;
            ConfirmBox.gameObject.SetActive(true);
            
            // The prompt follows the countdown so the displayed gem price drops while the box is
            // open. Both closing paths remove the listener again.
            _timer.RemainingTimeUpdated += UpdatePopupMessageToSkipUpgrade;
            ConfirmBox.OnConfirm += () => _timer.RemainingTimeUpdated -= UpdatePopupMessageToSkipUpgrade;
            ConfirmBox.OnCancel += () => _timer.RemainingTimeUpdated -= UpdatePopupMessageToSkipUpgrade;
        }

        private void PopupNoResearchers()
        {
            AudioController.Play("menu_no_buy");

            // The team count is truncated to an int.
            var researchTeams = (int) _upgradesInfo.CurrentValue(Upgrade.ResearchTeams);
            
            string message;
            // While the team upgrade can still level up, the message suggests buying more teams;
            // at its maximum level, it only reports that all teams are busy.
            if (!_upgradesInfo.IsMaxLevel(Upgrade.ResearchTeams))
            {
                // With 1 team this reads "1 upgrade"; with 2 it reads "2 upgrades".
                message = string.Format(
                    "Increase your Research Teams to research more than {0} upgrade{1} at the same time.",
                    researchTeams,
                    researchTeams > 1 ? "s" : string.Empty
                );
            }
            else
            {
                message = "All the Research Teams are busy";
            }
            
            ConfirmBox.PromptCloseOnly = message;
            ConfirmBox.gameObject.SetActive(true);
        }

        private void PopupNoMoney(Price.Type currency)
        {
            AudioController.Play("menu_no_buy");
            ConfirmBox.PromptCloseOnly = string.Format("Not enough {0} to purchase {1}", Price.CurrencyName(currency), _upgrade.Name);
            ConfirmBox.gameObject.SetActive(true);
        }

        private void PopupUpgradeConfirmed()
        {
            Upgrade upgrade = Upgrades.FromId(_upgrade.NameId);
            MainMenu.InMenuStory.Instance.BuyUpgrade(upgrade, _upgrade.Cost);
            AudioController.Play("MENU_Upgrade FINAL_mono");
            BuyConfirmed(upgrade);
        }

        private void PopupSkipConfirmed()
        {
            Upgrade upgrade = Upgrades.FromId(_upgrade.NameId);
            // The skip cost is recomputed from the timer at the moment of confirmation rather than
            // taken from the displayed text.
            MainMenu.InMenuStory.Instance.BuyTimeSkip(upgrade, SkipCost());
            AudioController.Play("MENU_Upgrade FINAL_mono");
            BuyConfirmed(upgrade);
        }

        /// <summary>
        /// The remainingTime argument is not used; the price is read from the stored timer through
        /// SkipCost.
        /// </summary>
        private void UpdatePopupMessageToSkipUpgrade(float remainingTime)
        {
            ConfirmBox.PromptYesNo = string.Format("Do you want to upgrade now for {0} ?", SkipCost());
        }

        private string SkipMessage()
        {
            return string.Format("Do you want to upgrade now for {0} ?", SkipCost());
        }

        private int SkipCost()
        {
            return UiUpgrades.CostToSkip(_timer.RemainingTime);
        }
    }
}
