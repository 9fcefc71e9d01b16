/*
 * Watches the chosen weapon and, once its rounds drop below its maximum, sends StepOutVerified two
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaitForWeaponFired : MonoBehaviour {
    public enum WaitType
    {
        None,
        BigGun,
        SpecAb
    }
    public WaitType WaitFor;

    void Update()
    {
        if(WaitFor == WaitType.BigGun && SpaceShip.Instance.CurrentBigGun.Rounds < SpaceShip.Instance.CurrentBigGun.MaxRounds)
        {
            NextStep();
            // Resetting to None makes the check fire once; for example, a big gun at 3 of 4 rounds
            // triggers a single delayed message.
            WaitFor = WaitType.None;
        }

        if (WaitFor == WaitType.SpecAb && SpaceShip.Instance.CurrentSpecialAbility.Rounds < SpaceShip.Instance.CurrentSpecialAbility.MaxRounds)
        {
            NextStep();
            WaitFor = WaitType.None;
        }
    }

    void NextStep()
    {
        StartCoroutine(DoNextStep());
    }

    IEnumerator DoNextStep()
    {
        yield return new WaitForSeconds(2);

        SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
    }
}
