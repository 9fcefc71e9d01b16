/*
 * Work step that hides the end panel's retry and back buttons and sets the weapons-page flag. That
 * flag opens the weapons page only on a menu load that also sets the gun factory flag.
 */
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Tutorial.game_specifics.Work {
    public class OverrideEGP : WorkStep {
        public Button GunFactoryButton;
        public GameObject RetryButton, BackButton;

        public override void WorkStepIn() {
            // Retry & Back button from EndPanel
            RetryButton.SetActive(false);
            BackButton.SetActive(false);


            // Guns
            Navigation.LoadWeaponsOnMenuLoad = true;
        }
    }
}
