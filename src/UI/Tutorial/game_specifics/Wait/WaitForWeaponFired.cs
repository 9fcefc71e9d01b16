/*
 * Waits until the chosen weapon has been fired, detected as its rounds dropping below its maximum.
 * It then sends StepOutVerified two seconds later.
 */
using System.Collections;
using UnityEngine;

namespace UI.Tutorial.game_specifics.Wait {
	public class WaitForWeaponFired : MonoBehaviour {
	    public WaitType WaitFor;

        public enum WaitType { None, BigGun, SpecAb }

		void Update() {
		    // For BigGun or SpecAb the matching weapon must exist, since it is read every frame.
		    // Resetting WaitFor to None stops further checks, so the step is sent only once.
		    if (WaitFor == WaitType.BigGun && Player.SpaceShip.Instance.CurrentBigGun.Rounds < Player.SpaceShip.Instance.CurrentBigGun.MaxRounds) {
		        NextStep();
                WaitFor = WaitType.None;
		    }
            if (WaitFor == WaitType.SpecAb && Player.SpaceShip.Instance.CurrentSpecialAbility.Rounds < Player.SpaceShip.Instance.CurrentSpecialAbility.MaxRounds) {
                NextStep();
                WaitFor = WaitType.None;
            }
		}

	    private void NextStep() {
	        StartCoroutine(DoNextStep());
	    }

	    private IEnumerator DoNextStep() {
            yield return new WaitForSeconds(2f);
            SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);	        
	    }
	}
}
