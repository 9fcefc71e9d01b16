using Init.Story;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu
{
	/// <summary>
	/// Shows this image only when the story reports all gold medals.
	/// </summary>
	public class AllGoldImageActivator : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			Story.StoryLoaded += ActivateIfNecessary;
		}

		private void OnDestroy()
		{
			Story.StoryLoaded -= ActivateIfNecessary;
		}

		private void ActivateIfNecessary()
		{
			// Evaluated only on story load, so it does not track later changes.
			GetComponent<Image>().enabled = Story.Instance.HasAllGold();
		}

		// Update is called once per frame
		private void Update()
		{
		
		}
	}
}
