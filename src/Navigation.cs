/*
 * Singleton that loads scenes by name after saving player prefs and stats. It also passes a
 * one-shot flag to the main menu that asks it to open the gun factory or the weapons screen. The
 * flags are kept in PlayerPrefs, so they outlive the scene change. While a story exists and names
 * a narration scene, menu loads go to that scene instead.
 */
using UnityEngine;

public class Navigation : MonoBehaviour {

	public static readonly string N_Game = "game";
	public static readonly string N_Menu = "main_menu";
	public static readonly string N_GunFactory = "openmenu_gunfactory";
	public static readonly string N_Tutorial = "level0";
	public static readonly string N_Weapons = "openmenu_weapons";
	
	public GameObject LoadingUI;
	
	public static Navigation Instance {
		get;
		private set;
	}
	
	void Awake() {
		// Each Awake replaces the instance, and LoadLevel uses this instance's LoadingUI.
		Instance = this;
	}
	
	public void OnLevelWasLoaded(int level) {
		Stats.Instance.ResetTempStats ();

	}
	
	public void LoadGameLevel(){
		LoadLevel(N_Game);
	}
	
	public void Play(){
		LoadGameLevel();
	}
	
	public void LoadTutorial(){
		LoadLevel(N_Tutorial);
	}
	
	public void LoadMenu(){
		LoadGunFactoryOnMenuLoad = false;
		LoadWeaponsOnMenuLoad = false;
		LoadLevel(N_Menu);
	}

	public void LoadWeapons(){
		LoadWeaponsOnMenuLoad = true;
		LoadGunFactoryOnMenuLoad = false;
		LoadLevel(N_Menu);
	}

	public void LoadGunFactory(){
		LoadGunFactoryOnMenuLoad = true;
		LoadWeaponsOnMenuLoad = false;
		LoadLevel(N_Menu);
	}
	
	public void LoadLevel(string levelName){
		if (Instance.LoadingUI != null) {
			Instance.LoadingUI.SetActive(true);
		}

		// Force save now !
		PlayerPrefs.Save ();

		if(Story.Instance != null && levelName == N_Menu && Story.NarrationScene != System.String.Empty){
			levelName = Story.NarrationScene;
		}

		
		Stats.Instance.Save();
		// Restores normal time speed before the new scene starts.
		Time.timeScale = 1;
		Application.LoadLevel(levelName);
	}
	
	public void Quit(){
		// Force save now !
		PlayerPrefs.Save ();
		Application.Quit();
	}
	
	public static bool LoadGunFactoryOnMenuLoad {
		get {
			// Reading clears the flag: after LoadGunFactory, the first read gives true and later
			// reads give false.
			bool bol = PlayerPrefs.GetInt(N_GunFactory, 0) == 1;
			LoadGunFactoryOnMenuLoad = false;
			return bol;
		}
		set {
			PlayerPrefs.SetInt(N_GunFactory, value ? 1 : 0);
		}
	}
	public static bool LoadWeaponsOnMenuLoad {
		get {
			bool bol = PlayerPrefs.GetInt(N_Weapons, 0) == 1;
			LoadWeaponsOnMenuLoad = false;
			return bol;
		}
		set {
			PlayerPrefs.SetInt(N_Weapons, value ? 1 : 0);
		}
	}
}
