/*
 * Exposes the navigation singleton's menu, gun factory and game-level loads as instance methods
 * that UI events can call.
 */
using UnityEngine;

namespace UI.InGame.EndGame
{
	public class NavigationLink : MonoBehaviour
	{
		public void LoadMenu()
		{
			Navigation.Instance.LoadMenu();
		}

		public void LoadGunFactory()
		{
			Navigation.Instance.LoadGunFactory();
		}

		public void LoadGame()
		{
			Navigation.Instance.LoadGameLevel();
		}
	}
}
