using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu
{
	/// <summary>
	/// Counts a label from FromValue to ToValue over TransitionTime after a delay.
	/// </summary>
	public class IncreaseNumberLabel : MonoBehaviour
	{
		private Text label;
		public int FromValue;
		public int ToValue;
		public float WaitBeforeStart;
		public float TransitionTime;

		private float _displayedValue;
		private float _unitsPerSecond;

		// Use this for initialization
		private void Start()
		{
			label = GetComponent<Text>();
			Restart();
		}

		public void Restart()
		{
			// Stopping first keeps repeated restarts from stacking coroutines.
			StopCoroutine("DoStart");
			_displayedValue = FromValue;
			StartCoroutine("DoStart");
		}

		// Update is called once per frame
		private void Update()
		{
			_displayedValue += _unitsPerSecond*Time.deltaTime;
			// Clamped so the label never overshoots; this assumes counting upward.
			_displayedValue = Mathf.Min(ToValue, _displayedValue);
			label.text = string.Format("{0}", (int) _displayedValue);
			if (_displayedValue >= ToValue)
				_unitsPerSecond = 0;
		}
		private IEnumerator DoStart()
		{
			_unitsPerSecond = 0;
			yield return new WaitForSeconds(WaitBeforeStart);
			// A TransitionTime of zero gives an infinite rate, which the clamp holds at ToValue; equal
			// values need no rate.
			_unitsPerSecond = ToValue == FromValue ? 0 : (ToValue - FromValue) / TransitionTime;
		}
	}
}
