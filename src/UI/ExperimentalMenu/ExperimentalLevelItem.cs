using Common;
using Player;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ExperimentalMenu {
	public class ExperimentalLevelItem : MonoBehaviour {
		public Navigation Navigator;

		/// <summary>
		/// The scene, level and chosen name are stored before loading, because the game level reads
		/// these static values once it starts.
		/// </summary>
		private void OnClick() {
			WallSelector.SelectedScene = Navigation.N_Game;
			LevelSelector.SelectedLevel = "experimental";
			ExperimentalMenu.SelectedLevel = GetComponentInChildren<Text>().text;
			Navigator.LoadGameLevel();
		}
	}
}
