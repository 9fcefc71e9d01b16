/*
 * A singleton, set in Awake, that shows a message box for ShownTime seconds and then calls the
 * optional Finished callback. Without a MessageBox it only logs the message, and the callback is
 * not called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame
{
	public class InGameMessage : MonoBehaviour
	{
		public static InGameMessage Instance { get; private set; }

		public Action Finished;

		public GameObject MessageBox;
		private Text _label;

		public float ShownTime;

		public void Show(string message)
		{
			Show(message, null);
		}

		public void Show(string message, Action finished)
		{
			// A second Show before the first one ends replaces this field, so the earlier
			// message's end calls the newer callback.
			Finished = finished;

			if (MessageBox == null)
			{
				Debug.Log(message);
				return;
			}
			StartCoroutine("DoShowMessage", message);
		}

		private IEnumerator DoShowMessage(string message)
		{
			_label.text = message;
			MessageBox.SetActive(true);
			yield return new WaitForSeconds(ShownTime);
			MessageBox.SetActive(false);
			if (Finished != null)
				Finished();
		}

		// Use this for initialization
		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			_label = MessageBox.GetComponentInChildren<Text>();
			MessageBox.SetActive(false);
		}
	}
}
