/*
 * Holds a flag and mirrors it onto the Image on the same object. The Image is looked up on first
 * set, so IsOn works whatever order objects start in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyToggle : MonoBehaviour
{	
	private bool _show;

	private Image _image;

	public bool IsOn
	{
		get { return this._show;  }
		set 
		{
			_show = value;
			
			if (this._image == null)
			{
				this._image = GetComponent<Image>();
			}

			this._image.enabled = _show;
		}
	}
}
