/*
 * Lists experimental levels from a web request on text labels already under this object. Start
 * hides every label, and LoadLevels later fills and shows as many as there are names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class ExperimentalMenu : MonoBehaviour {

	/// <summary>
	/// Kept in PlayerPrefs, so it lasts between sessions; empty when never set.
	/// </summary>
	public static string SelectedLevel
	{
		get { return PlayerPrefs.GetString("EXP_Level", string.Empty); }
		set { PlayerPrefs.SetString("EXP_Level", value); }
	}

	private Text[] _paths;

	private void Start()
	{
		var txts = GetComponentsInChildren<Text> ();
		_paths = new Text[txts.Length];
		
		for (var i = 0; i < txts.Length; i ++)
		{
			_paths[i] = txts[i].GetComponentInChildren<Text>();
			_paths[i].gameObject.SetActive (false);
		}
	}

	public void LoadLevels()
	{
		StartCoroutine ("DoGetLevels");
	}

	private IEnumerator DoGetLevels()
	{
		var www = new WWW ("http://levels-api.example/levels");
		yield return www;

		// The response is read as comma-separated names and sorted before display.
		var levels = www.text.Split (',')
			.OrderBy (x => x)
			.ToArray ();

		// Names beyond the label count are dropped; unused labels stay hidden. An empty response
		// still splits into one empty name.
		var count = Mathf.Min (_paths.Length, levels.Length);
		for (int i=0; i < count; i++) 
		{
			_paths[i].text = levels[i];

			_paths[i].gameObject.SetActive(true);
		}
	}
}
