/*
 * Lists each in-game bonus type with its count rounded to whole metal, then appends FinalText
 * worth zero, so the arrays are one longer than the number of types.
 */
using UnityEngine;

namespace UI.InGame.EndGame
{
	public class IGBTextSwitch : TextSwitch
	{
		protected override void GetTextsAndCounts()
		{
			var counts = Init.Story.Stats.Instance.GetAllInGameBonusCount(true);
			var nbTypes = counts.Count;
			Texts = new string[nbTypes + 1];
			MetalValues = new int[nbTypes + 1];
			var i = 0;
			foreach (var keyValuePair in counts)
			{
				Texts[i] = keyValuePair.Key;
				MetalValues[i] = Mathf.RoundToInt(keyValuePair.Value);
				i++;
			}
			Texts[i] = FinalText;
			MetalValues[i] = 0;
		}
	}
}
