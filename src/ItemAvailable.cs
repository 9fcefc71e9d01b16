using UnityEngine;

public class ItemAvailable : MonoBehaviour {
	
	public enum Level 
	{ 
		Root, List, Item 
	}
	public Level NotificationLevel;
	public string ItemName;
	public GameObject NotificationIcon;

	private void Awake () {
		NotificationIcon.SetActive (false);
	}

	/// <summary>
	/// Waits for the story, since prices and progression are needed.
	/// </summary>
	private void Update ()
	{
	    if (!Story.Instance.StoryLoaded) return;

		// We don't want to show the notification if we can't afford to pay (current rank = max rank)
		var atRisk = false;

		switch (NotificationLevel)
		{
		// Evaluate if we can buy anything
		case Level.Root:
			atRisk = Story.Instance.CanBuyAnything();
			break;

		case Level.List:
			// Only the "Upgrade" list has a check; other list names never show the icon.
			switch (ItemName)
			{
                case "Upgrade":
                    atRisk = Story.Instance.CanBuyAnyUpgrade();
                    break;

                default:
                    break;
			}
			break;
			
		case Level.Item:
			// A null cost means the item is maxed, so nothing is shown.
			var cost = Story.Instance.FindPriceForItem(ItemName);
			
			if (cost != null)
				atRisk = cost != null && cost <= Story.Instance.MetalAvailable;
			break;
			
		default:
			break;
		}

		if (NotificationIcon != null)
			NotificationIcon.SetActive (atRisk);

	}
}
