/*
 * An on/off mark shown by enabling its Image. The Image is fetched lazily, so IsOn works even when
 * set before this component starts.
 */
using Common;
using Player.BigGuns;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class MyToggle : MonoBehaviour {
		private bool _show;
		private Image _image;

		public bool IsOn {
			get {
				return _show;
			}
			set {
				_show = value;
				if(_image == null) {
					_image = GetComponent<Image>();
				}
				_image.enabled = _show;
			}
		}
	}
}
