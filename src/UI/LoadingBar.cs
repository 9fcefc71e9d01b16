/*
 * Shows download progress. Setting either step count refreshes both the fill and the "Downloading
 * update done/total" label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class LoadingBar : MonoBehaviour
	{
		public Image ImageToFill;
		public Text LoadingText;

		private int _numberOfSteps;

		public int NumberOfSteps
		{
			get { return _numberOfSteps; }
			set
			{
				_numberOfSteps = value;
				UpdateProgress();
			}
		}

		private int _stepsDone;

		public int StepsDone
		{
			get { return _stepsDone; }
			set
			{
				_stepsDone = value;
				UpdateProgress();
			}
		}

		private void UpdateProgress()
		{
			var percentage = ((float)_stepsDone)/_numberOfSteps;
			// Example: 3 of 4 steps gives a fill of 0.75, and a step count above the total stays
			// clamped at a full bar.
			ImageToFill.fillAmount = Mathf.Clamp01(percentage);
			UpdateText();
		}

		private void UpdateText()
		{
			LoadingText.text = string.Format("Downloading update {0}/{1}", StepsDone, NumberOfSteps);
		}
	}
}
