/*
 * One upgrade, found by this GameObject's name. On story load, Reload reads its rank and next
 * price and broadcasts the advancement to any child gauge. When its toggle turns on, it opens
 * UpgradesPanel with a callback that reloads and reopens it after a purchase.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UpgradeDot : MonoBehaviour {

	public string FullName;
	public string Description;
	public Sprite Icon; 
	
	private int _level;
	private int _cost;

	private void Awake() {
		Story.OnStoryLoaded += this.StoryLoaded;
	}

	private void OnDestroy() {
		Story.OnStoryLoaded -= this.StoryLoaded;
	}

	private void StoryLoaded(JSONObject json)
	{
		this.Reload ();
	}

	private void Reload()
	{
		var jsonItem = Story.Instance.FindItemNamed(this.name);

		var upgradeState = Story.Instance.ProgressForItem (jsonItem);
		if (upgradeState == null) {
			this._level = 0;
		}
		else {
			this._level = (int) upgradeState.Number;
		}

		var cost = Story.Instance.FindPriceForItem(this.name);
		// A cost of 0 means there is no next price, which later picks the maxed view.
		this._cost = cost.HasValue ? cost.Value : 0;
		
		// With 3 prices at level 1, the gauge shows 1/(3-1) = 0.5.
		var totalUpgrades = jsonItem ["prices"].Array.Length;
		
		// DontRequireReceiver lets children without a gauge ignore the message.
		this.BroadcastMessage ("SetupCompletion", new CompletionJauge.Advancement { Current = this._level, Total = totalUpgrades }, SendMessageOptions.DontRequireReceiver);
	}

	public void ValueChanged(bool isOn) 
	{
		// Only switching on opens the panel.
		if (isOn == false)
			return;
		
		if (this._cost > 0) 
		{
			UpgradesPanel.Instance.ShowUpgrade(this.name, this.FullName, this.Description, this.Icon,
			                                   this._level, this._cost, () => 
          	{							
                            // _level still holds the rank from before the purchase here, so this
                            // runs only for the first buy of an item whose name ends with
                            // "Bullet".
                            if (this._level == 0 && this.name.EndsWith("Bullet")) {
                                SpecialBulletDrop.JustBoughtBullet = this.name;
                            }

            if (Story.Instance.StoryLoaded)
				{
					this.Reload ();
				}

				// Reopens the panel with the refreshed rank and price, or the maxed view.
				ValueChanged(true);
			});
		}
		else
		{
			UpgradesPanel.Instance.ShowMaxedUpgrade(this.name, this.FullName, this.Description, this.Icon);
		}
	}
}
