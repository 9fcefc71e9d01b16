/*
 * Work step that hides the retry and back buttons and rewires the gun factory button to load the
 * weapons menu instead.
 */
using UnityEngine;

public class OverrideEGP : WorkStep
{
    public UnityEngine.UI.Button GunFactoryButton;
    public GameObject RetryButton;
    public GameObject BackButton;


    public override void WorkStepIn()
    {
        RetryButton.SetActive(false);
        BackButton.SetActive(false);

        GunFactoryButton.onClick.RemoveAllListeners();
        GunFactoryButton.onClick.AddListener(Navigation.Instance.LoadWeapons);
    }
}
