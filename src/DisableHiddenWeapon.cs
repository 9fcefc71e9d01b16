/*
 * Finds the story item named like this GameObject once the story loads. If the progression has no
 * entry for it, the first child's image is blackened and the button made non-interactive.
 */
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;

public class DisableHiddenWeapon : MonoBehaviour {
	
	protected void Awake () 
	{
		Story.OnStoryLoaded += this.StoryLoaded;
	}

	private void StoryLoaded(JSONObject json)
	{
		var weaponJson = Story.Instance.FindItemNamed (this.name);

		if ( Story.Instance.IsUnlocked(weaponJson) )
			return;

		var sprite = this.transform.GetChild (0).GetComponent<Image> ();

		sprite.color = Color.black;
		this.GetComponent<Button> ().interactable = false;
	}

	protected void OnDestroy ()
	{
		// The event is static, so without this it would keep calling into a destroyed object.
		Story.OnStoryLoaded -= this.StoryLoaded;
	}
}
