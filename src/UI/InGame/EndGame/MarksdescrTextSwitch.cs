/*
 * Lists the short description of each earned mark, each worth no metal. With none earned it uses a
 * single empty entry, so Texts is never empty when Run divides by its length.
 */
using Marks;

namespace UI.InGame.EndGame
{
	public class MarksdescrTextSwitch : TextSwitch
	{
		public MarksGenerator Marks;

		protected override void GetTextsAndCounts()
		{
			var marks = Marks.GetEarnedMarks();
			var nbEarned = marks.Length;
			Texts = new string[nbEarned];
			MetalValues = new int[nbEarned];
			for (var i = 0; i < nbEarned; i++)
			{
				Texts[i] = marks[i].DataPrefab.ShortDescription;
				MetalValues[i] = 0;
			}

			if (nbEarned == 0)
			{
				Texts = new[] {string.Empty};
				MetalValues = new int[1];
			}
		}
	}
}
