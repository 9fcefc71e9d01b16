/*
 * A reusable prompt box. Its two setters write the text and show either Yes/No or a lone Close
 * button. Accept and Refuse hide the box and run the matching handler. Both events are emptied on
 * every answer, so callers must subscribe again each time they show the box.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConfirmBox : MonoBehaviour {
	
	public Text PromptLabel;
	public GameObject YesButton;
	public GameObject NoButton;
	public GameObject CloseButton;

	public event Confirm OnConfirm;
	public delegate void Confirm();

	public event Cancel OnCancel;
	public delegate void Cancel();

	public string PromptYesNo
	{
		set 
		{
			this.PromptLabel.text = value;
			this.YesNoOptions();
		}
	}

	public string PromptCloseOnly
	{
		set
		{
			this.PromptLabel.text = value;
			this.CloseOption();
		}
	}

	/// <summary>
	/// Handlers run after the box deactivates, so they may reopen or reprompt it.
	/// </summary>
	public void Accept()
	{
		// The handler is copied first because ClearHandlers nulls the event before it is invoked.
		var onConfirm = OnConfirm;
		this.ClearHandlers ();
		this._dismiss ();

		if (onConfirm != null) 
			onConfirm();
	}

	public void Refuse()
	{
		var onCancel = OnCancel;
		this.ClearHandlers ();
		this._dismiss ();

		if (onCancel != null) 
			onCancel();
	}

	/// <summary>
	/// Clearing both events stops a handler left from an earlier prompt firing on a later answer.
	/// </summary>
	private void ClearHandlers()
	{
		OnConfirm = null;
		OnCancel = null;
	}
	
	private void _dismiss()
	{
		this.gameObject.SetActive(false);
	}

	private void YesNoOptions()
	{
		this.YesButton.SetActive (true);
		this.NoButton.SetActive (true);
		this.CloseButton.SetActive (false);
	}

	private void CloseOption()
	{
		this.YesButton.SetActive (false);
		this.NoButton.SetActive (false);
		this.CloseButton.SetActive (true);
	}
}
