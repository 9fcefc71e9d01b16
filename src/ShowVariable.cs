using System.Reflection;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows named fields or properties of components on Target, using Format placeholders {0}, {1}, …
/// in VariableNames order.
/// </summary>
public class ShowVariable : MonoBehaviour {

	public GameObject Target;
	public string Format;
	public string[] VariableNames;
	private Text _label;

	// Use this for initialization
	void Start () {
		_label = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame and uses reflection each time.
		string text = String.Format(Format, GetVarValues());
		if(guiText != null)
			guiText.text = text;
		if(_label != null)
			_label.text = text;
	}

	/// <summary>
	/// Each component on Target is searched for every name; the first component holding a name
	/// fills that name's slot, so the values follow name order.
	/// </summary>
	private String[] GetVarValues()
	{
		int nbFound = 0;
		String[] values = new String[VariableNames.Length];

		foreach (MonoBehaviour mono in Target.GetComponents<MonoBehaviour>())
		{
			Type monoType = mono.GetType();
			
			foreach (String varName in VariableNames)
			{
				int slot = Array.IndexOf(VariableNames, varName);
				if(values[slot] != null)
					continue;
				FieldInfo field = monoType.GetField(varName);
				if(field != null)
				{
					values[slot] = field.GetValue(mono).ToString();
					++nbFound;
					continue;
				}
				PropertyInfo prop = monoType.GetProperty(varName);
				if(prop != null)
				{
					values[slot] = prop.GetValue(mono, null).ToString();
					++nbFound;
					continue;
				}
			}
		}
		// Only logs when fewer values than names were found; slots without a value stay null.
		if(nbFound != VariableNames.Length)
			Debug.Log( String.Format("Couldn't find all variables (found {0}/{1})", nbFound, VariableNames.Length));
		return values;
	}
}
