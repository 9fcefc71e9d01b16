/*
 * Modal prompt that either asks yes/no or offers only a close button, raising OnConfirm or
 * OnCancel and then hiding itself. Setting a prompt property picks the layout and moves focus.
 * NavigationItemOnClose chooses where focus returns on dismissal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class ConfirmBox : MonoBehaviour {
		public delegate void Confirm();
		public delegate void Cancel();

		public Text PromptLabel;
		public GameObject YesButton;
		public GameObject NoButton;
		public GameObject CloseButton;

		public event Confirm OnConfirm;
		public event Cancel OnCancel;

		public GameObject NavigationItemOnClose { get; set; }

		public string PromptYesNo {
			set {
				PromptLabel.text = value;
				YesNoOptions();
			}
		}

		public string PromptCloseOnly {
			set {
				PromptLabel.text = value;
				CloseOption();
			}
		}

		public void Update() {
			// Pressing the Cancel input refuses, and the box deactivates at once, so Update stops
			// running.
			if(Input.GetAxis("Cancel") > 0) {
				Refuse();
			}
		}

		public void Accept() {
			if(OnConfirm != null) {
				OnConfirm();
			}
			// Handlers are cleared after each answer, so subscribers of one prompt are not called
			// by the next.
			ClearHandlers();
			_dismiss();
		}

		public void Refuse() {
			if(OnCancel != null) {
				OnCancel();
			}
			ClearHandlers();
			_dismiss();
		}

		private void ClearHandlers() {
			OnConfirm = null;
			OnCancel = null;
		}

		private void _dismiss() {
			if(NavigationItemOnClose != null) {
				EventSystem.current.SetSelectedGameObject(NavigationItemOnClose);
			}
			NavigationItemOnClose = null;
			gameObject.SetActive(false);
		}

		private void YesNoOptions() {
			YesButton.SetActive(true);
			NoButton.SetActive(true);
			CloseButton.SetActive(false);
			// Focus starts on No, so a submit without moving the selection picks No.
			EventSystem.current.SetSelectedGameObject(NoButton);
		}

		private void CloseOption() {
			YesButton.SetActive(false);
			NoButton.SetActive(false);
			CloseButton.SetActive(true);
			EventSystem.current.SetSelectedGameObject(CloseButton);
		}
	}
}
