/*
 * Sets an Image's fill from a ratio that UpgradeDot broadcasts to it by message.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompletionJauge : MonoBehaviour {

	private Image _completionImage;
	
	private void Awake()
	{
		this._completionImage = this.GetComponent<Image> ();
	}

	public void SetupCompletion(Advancement advancement)
	{
		if (_completionImage != null)
		{
			// Divides by Total minus one: Current 2 of Total 5 gives 2/4 = 0.5.
			_completionImage.fillAmount = advancement.Current / (advancement.Total-1);
		}
	}
	
	public struct Advancement
	{
		public float Current;
		public float Total;
	}
}
