/*
 * Shows each earned mark's name and metal value, swapping in the mark's icon and level icon
 * alongside the text. The sprites sit in arrays parallel to Texts and are indexed by CurrentText.
 */
using Marks;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame.EndGame
{
	public class MarksTextSwitch : TextSwitch
	{
		public Image MarkCurrentImage;
		public Image MarkLevelImage;
		public MarksGenerator Marks;

		

		private Sprite[] _marksSprites;
		private Sprite[] _marksLevels;

		protected override void GetTextsAndCounts()
		{
			var marks = Marks.GetEarnedMarks();
			var nbEarned = marks.Length;
			Texts = new string[nbEarned];
			MetalValues = new int[nbEarned];
			_marksSprites = new Sprite[nbEarned];
			_marksLevels = new Sprite[nbEarned];
			for (var i = 0; i < nbEarned; i++)
			{
				Texts[i] = marks[i].DataPrefab.Name;
				MetalValues[i] = marks[i].DataPrefab.MetalValue;
				_marksSprites[i] = marks[i].DataPrefab.Icon;
				_marksLevels[i] = marks[i].DataPrefab.LevelIcon;
			}

			// With no marks earned, a single "No Mark" entry worth zero keeps the current icon and
			// a null level sprite, so the level image is hidden.
			if (nbEarned == 0)
			{
				Texts = new[] { "No Mark" };
				MetalValues = new int[1];
				_marksSprites = new[] { MarkCurrentImage.sprite };
				_marksLevels = new Sprite[1];
			}
		}

		protected override void OnTextInPlace()
		{
			SwitchImage();
			base.OnTextInPlace();
		}

		protected override void OnSkip()
		{
			SwitchImage();
		}

		private void SwitchImage()
		{
			MarkCurrentImage.sprite = _marksSprites[CurrentText];
			MarkLevelImage.sprite = _marksLevels[CurrentText];
			// The level image is shown only when the current mark has a level icon.
			MarkLevelImage.gameObject.SetActive(MarkLevelImage.sprite != null);
		}
	}
}
