/*
 * Lists level names fetched from a levels server in child text labels, which start hidden, and
 * keeps the chosen level name in player preferences.
 */
using System;
using System.Collections;
using System.Linq;
using Common;
using Player;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ExperimentalMenu {
	public class ExperimentalMenu : MonoBehaviour {
		private Text[] _paths;

		public static string SelectedLevel {
			get {
				return PlayerPrefs.GetString("EXP_Level", string.Empty);
			}
			set {
				PlayerPrefs.SetString("EXP_Level", value);
			}
		}

		private void Start() {
			Text[] items = GetComponentsInChildren<Text>();
			_paths = new Text[items.Length];

			for(int i = 0; i < items.Length; i++) {
				_paths[i] = items[i].GetComponentInChildren<Text>();
				_paths[i].gameObject.SetActive(false);
			}
		}

		public void LoadLevels() {
			StartCoroutine("DoGetLevels");
		}

		private IEnumerator DoGetLevels() {
			var www = new WWW("http://levels-api.example");
			yield return www;
			// The reply is split on commas and sorted alphabetically. Only as many names as there
			// are labels are shown, so 12 names and 8 labels show the first 8.
			var levels = www.text.Split(new char[] { ',' }).OrderBy(x => x).ToArray();
			var count = Mathf.Min(_paths.Length, levels.Length);
			for(int i = 0; i < count; i++) {
				_paths[i].text = levels[i];
				_paths[i].gameObject.SetActive(true);
			}
		}
	}
}
