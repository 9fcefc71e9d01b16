using System.Collections;
using System.IO;
using Common;
using Player;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ExperimentalMenu {
	public class ExperimentalLevelItem : MonoBehaviour {
		public Navigation Navigator;

		private void OnClick() {
			StartCoroutine(DoGetLevel());
		}

		/// <summary>
		/// The chosen level is fetched from the levels server and written where the game level reads
		/// a level override; the scene, level and chosen name are stored before loading, because the
		/// game level reads these static values once it starts.
		/// </summary>
		private IEnumerator DoGetLevel() {
			var www = new WWW("http://levels-api.example/" + GetComponentInChildren<Text>().text);
			yield return www;
			File.WriteAllText(Application.persistentDataPath + "/experimental.json", www.text);
			WallSelector.SelectedScene = Navigation.N_Game;
			LevelSelector.SelectedLevel = "experimental";
			ExperimentalMenu.SelectedLevel = GetComponentInChildren<Text>().text;
			Navigator.LoadGameLevel();
		}
	}
}
