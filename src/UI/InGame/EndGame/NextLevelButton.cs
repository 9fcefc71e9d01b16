/*
 * Offers a play-next-level action after a win. SetWinOrLoss hides the button on a loss, on a level
 * with non-empty narration, or when there is no next level. Otherwise it keeps the next level's
 * data for PlayNextLevel.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame.EndGame
{
	public class NextLevelButton : MonoBehaviour
	{
		[Serializable]
		public class WallNameBackgroundPair
		{
			public string WallName;
			public Texture2D Background;
		}

		public WallNameBackgroundPair[] Pairs;
		private IDictionary<string,Texture2D> _pairs;

		private JSONObject _nextLevel;

		private string _text;
		private void Start()
		{
			_pairs = new Dictionary<string, Texture2D>();
			foreach (var wallNameBackgroundPair in Pairs)
			{
				// Dictionary.Add throws on a duplicate key, so each WallName must be unique.
				_pairs.Add(wallNameBackgroundPair.WallName,wallNameBackgroundPair.Background);
			}
		}

		public void SetWinOrLoss(bool victory)
		{
			var level = Init.Story.Story.Instance.FindLevel(UI.MainMenu.LevelSelector.SelectedLevel);
			var containsNarration = level.ContainsKey("narration") && level["narration"] != null && level["narration"].Str != null
				&& level["narration"].Str != string.Empty;

			if (!victory || containsNarration)
			{
				gameObject.SetActive(false);
				return;
			}
			
			_nextLevel = Init.Story.Story.Instance.FindNextLevel();
			if (_nextLevel == null)
			{
				gameObject.SetActive(false);
			}

		}

		/// <summary>
		/// Needs SetWinOrLoss to have found a next level, and that level's "wall" value must be a
		/// WallName in Pairs. The texture's name is stored, not the texture itself. Without a
		/// "scene" key the default game scene is loaded.
		/// </summary>
		public void PlayNextLevel()
		{
			var scene = Navigation.N_Game;
			if (_nextLevel.ContainsKey("scene"))
			{
				scene = _nextLevel["scene"].Str;
			}
			UI.MainMenu.LevelSelector.SelectedLevel = _nextLevel["levelfile"].Str;
			UI.MainMenu.WallSelector.SelectedScene = scene;
			UI.MainMenu.WallSelector.LevelBackgroundTexture = _pairs[_nextLevel["wall"].Str].name;
			Navigation.Instance.LoadLevel(scene);
		}

	}
}
