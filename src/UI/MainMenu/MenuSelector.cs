/*
 * Drives the main menu scene. On start it plays the menu track and opens the main menu, the gun
 * factory's upgrades page or its weapons page, chosen by one-shot flags that Navigation keeps in
 * PlayerPrefs. Two MenuSimplePositioner panels slide in and out. Each switch also moves the
 * EventSystem selection so keyboard or pad navigation lands on that screen's default item. Escape
 * steps back one level at a time: first the confirm box, then any open panel, then a quit prompt.
 */
using UI.GunFactory;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.MainMenu {
    public class MenuSelector : MonoBehaviour {
        public MenuSimplePositioner Rewards, GunFactory;
        public GunFactoryMenu GunFacMenu;
        public ConfirmBox ConfirmBox;
        public Navigation Navigation;
        public GameObject GunFacDefaultNavigationItem, MainMenuDefaultNavigationItem;
        public RectMask2D UiMask;

        /// <summary>
        /// Set in Awake, so other objects can reach it from their own Start onward.
        /// </summary>
        public static MenuSelector Instance { get; private set; }

        private void Awake() {
            Instance = this;
            UiMask.enabled = true;
        }

        private void Start() {
            AudioController.Play("Menu");

            // Written as UI.Navigation because the Navigation field shadows the type inside this
            // class. Each flag getter clears its flag, so reading it uses it up. The weapons flag
            // is read only when the gun factory flag was set; otherwise it stays stored for a
            // later menu load.
            if (UI.Navigation.LoadGunFactoryOnMenuLoad) {
                if (UI.Navigation.LoadWeaponsOnMenuLoad) {
                    ShowWeaponsNow();
                } else {
                    ShowUpgradesNow();
                }
            } else {
                ShowMainMenu();
            }
        }

        public void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (ConfirmBox.gameObject.activeSelf) {
                    ConfirmBox.Refuse();
                } else {
                    if (GunFactory.IsVisible) {
                        ShowMainMenu();
                    } else if (Rewards.IsVisible) {
                        ShowMainMenu();
                    } else {
                        AskQuit();
                    }
                }
            }
        }

        private void HideAll() {
            GunFactory.Hide();
            Rewards.Hide();
        }

        /// <summary>
        /// Instant variant of ShowGunFactory, used at scene start where no slide should play. Both
        /// variants count one gun factory opening in the stats.
        /// </summary>
        private void ShowGunFactoryNow() {
            Init.Story.Stats.Instance.AddGunFacOpened();
            GunFactory.ShowNow();
            EventSystem.current.SetSelectedGameObject(GunFacDefaultNavigationItem);
        }

        public void ShowGunFactory() {
            Init.Story.Stats.Instance.AddGunFacOpened();
            GunFactory.Show();
            EventSystem.current.SetSelectedGameObject(GunFacDefaultNavigationItem);
        }

        public void ShowRewards() {
            Rewards.Show();
        }

        private void ShowUpgradesNow() {
            ShowGunFactoryNow();
            GunFacMenu.GoToUpgradesMenu(true);
        }

        private void ShowWeaponsNow() {
            ShowGunFactoryNow();
            GunFacMenu.GoToWeaponsMenu(true);
        }

        public void ShowMainMenu() {
            HideAll();
            EventSystem.current.SetSelectedGameObject(MainMenuDefaultNavigationItem);
        }

        public void AskQuit() {
            ConfirmBox.PromptYesNo = string.Format("Leave the battlefield?");
            // Confirming quits through the Navigation component assigned in the inspector.
            ConfirmBox.OnConfirm += () => Navigation.Quit();
            ConfirmBox.gameObject.SetActive(true);
        }
    }
}
