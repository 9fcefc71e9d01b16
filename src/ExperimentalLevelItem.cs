/*
 * On click, stores the game scene, the "experimental" level and this item's label text, then asks
 * the Navigation to load the game level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExperimentalLevelItem : MonoBehaviour {

	public Navigation Navigator;

	private void OnClick() 
	{	
		WallSelector.SelectedScene = Navigation.N_Game;
		LevelSelector.SelectedLevel = "experimental";
		ExperimentalMenu.SelectedLevel = GetComponentInChildren<Text> ().text;

		Navigator.LoadGameLevel ();
	}
}
