/*
 * Once the story has loaded, fills the intro texts from the selected level's day and its optional
 * name, defaulting to "Unnamed", then starts the "Go" animation. Disabling the panel destroys it,
 * which removes the story handler.
 */
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame.LevelIntro
{
	public class LevelIntroPanel : MonoBehaviour
	{
		public Text LevelInfoText;
		public Text LevelNameText;

		private void Awake()
		{
			Init.Story.Story.StoryLoaded += SetupTexts;
		}

		private void SetupTexts()
		{
			var lvl = Init.Story.InGameStory.Instance.FindLevel(LevelSelector.SelectedLevel);
			if (lvl != null)
			{
				LevelInfoText.text = string.Format("{0} / LEVEL {1}", WallSelector.SelectedWall, lvl["day"].Number);
				var levelName = lvl.ContainsKey("name") ? lvl["name"].Str : "Unnamed";
				LevelNameText.text = string.Format("{0}", levelName);
			}

			GetComponent<Animator>().SetTrigger("Go");
		}

		private void OnDisable()
		{
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			Init.Story.Story.StoryLoaded -= SetupTexts;
		}
	}
}
