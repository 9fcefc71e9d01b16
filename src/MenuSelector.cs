/*
 * Switches the main menu between the gun factory, the rewards panel and the plain menu. It also
 * handles the back key. At start it plays the menu music and opens whichever panel the Navigation
 * flags request, with upgrades checked before weapons.
 */
using System;
using UnityEngine;

public class MenuSelector : MonoBehaviour
{
    public MenuPositioner GunFactory;
    public MenuPositioner RewardMenu;
    public GunFactoryMenu GunFacMenu;
    public ConfirmBox ConfirmBox;
    public Navigation Navigation;

    public static MenuSelector Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
    
    private void Start()
    {
        AudioController.Play("Menu");

        // global:: selects the Navigation type, because this class has a field with the same name.
        if (global::Navigation.LoadGunFactoryOnMenuLoad)
            ShowUpgrades();
        else if (global::Navigation.LoadWeaponsOnMenuLoad)
            ShowWeapons();
        else
            ShowMainMenu();
    }
    
    public void Update ()
	{
	    // Back handling runs in this order: first refuse an open confirm box, then return from an
	    // open panel, then offer to quit.
	    if (!Input.GetKeyDown(KeyCode.Escape)) return;

	    if (ConfirmBox.gameObject.activeSelf)
	        ConfirmBox.Refuse();
	    else if (GunFactory.IsVisible || RewardMenu.IsVisible)
	        ShowMainMenu();
	    else
	        AskQuit();
	}

    private void HideAll()
    {
        GunFactory.Hide();
        RewardMenu.Hide();
    }

    /// <summary>
    /// Each opening of the gun factory is counted in Stats, including those made through
    /// ShowUpgrades and ShowWeapons.
    /// </summary>
    public void ShowGunFactory()
    {
        HideAll();
        Stats.Instance.AddGunFacOpened();
        GunFactory.Show();
    }
    public void ShowUpgrades()
    {
        ShowGunFactory();
        GunFacMenu.ShowUpgradesMenu();
    }
    public void ShowWeapons()
    {
        ShowGunFactory();
        GunFacMenu.ShowWeaponsMenu();
    }
    public void ShowMainMenu()
    {
        HideAll();
    }
    public void ShowRewardsMenu()
    {
        HideAll();
        RewardMenu.Show();
    }
    public void AskQuit()
    {
        ConfirmBox.PromptYesNo = String.Format("Leave the battlefield?");
        ConfirmBox.OnConfirm += () => Navigation.Quit();
        ConfirmBox.gameObject.SetActive(true);
    }
}
