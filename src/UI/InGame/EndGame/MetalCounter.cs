/*
 * Holds an integer total and rewrites TextUI on every Add or Set, with the total filling
 * StringFormat's {0}. Start adds zero so the initial value is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame.EndGame
{
	public class MetalCounter : MonoBehaviour
	{
		public Text TextUI;
		public string StringFormat;

		public int CurrentValue { get; private set; }

		// Use this for initialization
		protected void Start()
		{
			Add(0);
		}

		public void Add(int toAdd)
		{
			CurrentValue += toAdd;
			TextUI.text = string.Format(StringFormat, CurrentValue);
		}

		public void Set(int value)
		{
			CurrentValue = value;
			TextUI.text = string.Format(StringFormat, CurrentValue);
		}
	}
}
