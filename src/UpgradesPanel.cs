/*
 * Singleton panel showing one upgrade. ShowUpgrade stores its name, cost and a completion
 * callback, and ShowMaxedUpgrade shows it at max with no buttons. Buy and Upgrade compare
 * InMenuStory's metal with the cost. If metal is short they show a Close-only refusal; otherwise a
 * Yes/No box whose confirm handler buys through InMenuStory and runs the callback.
 */
using UnityEngine;
using System;
using Player;
using UI.GunFactory;
using UI.MainMenu;
using UnityEngine.UI;

public class UpgradesPanel : MonoBehaviour
{
	public GameObject DescriptionPanel;
	
	public Text Name;
	public Text Description;
	public Image Icon;
	public Text Level;
	public Text Cost;
	public Image MetalIcon;
	
	public Button BuyButton;
	public Button UpgradeButton;

	private string _name;
	private string _fullName;
	private int _cost;

	public static UpgradesPanel Instance { get; private set; }
	
	public ConfirmBox ConfirmBox;
	private Action _onBuyOrUpgrade;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// Hidden until an upgrade is picked.
		this.DescriptionPanel.SetActive (false);
		this.ConfirmBox.gameObject.SetActive (false);
	}

	public void ShowUpgrade(string name, string fullName, string description, Sprite icon, int level, int cost, Action onBuyOrUpgrade)
	{
		this._onBuyOrUpgrade = onBuyOrUpgrade;
		this._name = name;
		this._fullName = fullName;
		this._cost = cost;


		DescriptionPanel.SetActive(true);
		
		Name.text = name;
		Description.text = description;
		Icon.sprite = icon;
		
		// The rank is shown plus one: rank 0 reads "LVL 1".
		Level.text = String.Format("LVL {0}", level + 1);
		Cost.text = String.Format("{0}", cost);


		MetalIcon.gameObject.SetActive (true);
		UpgradeButton.gameObject.SetActive (true);
		BuyButton.gameObject.SetActive (true);

		// Rank 0 offers Buy only; any higher rank offers Upgrade only.
		if (level == 0) {
			UpgradeButton.gameObject.SetActive (false);
		} else {
			BuyButton.gameObject.SetActive (false);
		}
	}

	public void ShowMaxedUpgrade(string name, string fullName, string description, Sprite icon)
	{
		this._name = name;
		this._fullName = fullName;

		DescriptionPanel.SetActive(true);
		
		Name.text = name;
		Description.text = description;
		Icon.sprite = icon;
		
		Level.text = String.Format("LVL MAX");
		Cost.text = String.Format("");
		
		MetalIcon.gameObject.SetActive (false);
		UpgradeButton.gameObject.SetActive (false);
		BuyButton.gameObject.SetActive (false);
	}

	public void Buy()
	{
		if (InMenuStory.Instance.MetalAvailable < _cost)
		{
			AudioController.Play ("menu_no_buy");
			ConfirmBox.PromptCloseOnly = string.Format("{0} is not made for poor people", this._fullName);
			ConfirmBox.gameObject.SetActive(true);
		}
		else 
		{
			ConfirmBox.PromptYesNo = string.Format("Do you want to unlock {0} for {1} ?", this._fullName, this._cost);
			// ConfirmBox empties its handlers after every answer, so this one runs at most once.
			ConfirmBox.OnConfirm += () => 
			{
				// The callback runs only when the purchase succeeds.
				if (InMenuStory.Instance.BuyUpgrade(Upgrades.FromId(this._name), new Price(this._cost, Price.Type.Metal))) {
					AudioController.Play("MENU_Upgrade FINAL_mono");
					this._onBuyOrUpgrade();
				}
			};
			ConfirmBox.gameObject.SetActive(true);
		}
	}

	public void Upgrade()
	{
		if (InMenuStory.Instance.MetalAvailable < _cost)
		{
			AudioController.Play ("menu_no_buy");
			ConfirmBox.PromptCloseOnly = string.Format("{0} is not made for poor people", _fullName);
			ConfirmBox.gameObject.SetActive(true);
		}
		else
		{
			ConfirmBox.PromptYesNo = string.Format("Do you want to upgrade {0} for {1} ?", _fullName, _cost);
			ConfirmBox.OnConfirm += () => 
			{
				if (InMenuStory.Instance.BuyUpgrade(Upgrades.FromId(_name), new Price(_cost, Price.Type.Metal))) {
					AudioController.Play("MENU_Upgrade FINAL_mono");
				}

				// Unlike Buy, the callback runs after any confirm, even when BuyUpgrade returned
				// false.
				this._onBuyOrUpgrade();
			};
			ConfirmBox.gameObject.SetActive(true);
		}
	}
}
