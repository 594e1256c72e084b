using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with two buttons: the option (OnOptionButton) and the default one (OnBackButton).
/// Each button hides the dialog first, then runs its callback, so a dialog that the callback shows
/// lands above the one beneath.
/// </summary>
public class MessageWithOptionDialog : BaseDialog {
	public Text LBL_MSG;
	public Text LBL_OPTION;
	public Text LBL_DEFAULT_OPTION;

	/// <summary>
	/// Labels used when the params leave them empty.
	/// </summary>
	private const string DEFAULT_OPTION_LABEL = "OK";
	private const string DEFAULT_BACK_LABEL = "Back";

	private Action onOptionButton;
	private Action onBackButton;

	public override void Setup (DialogParams dialogParams)
	{
		// Pooled instances are reused, so every label and callback is set on each Setup.
		MessageWithOptionDialogParams param = dialogParams as MessageWithOptionDialogParams;
		if (param == null)
			param = new MessageWithOptionDialogParams ();

		LBL_MSG.text = param.msg ?? string.Empty;
		LBL_OPTION.text = string.IsNullOrEmpty (param.option) ? DEFAULT_OPTION_LABEL : param.option;
		LBL_DEFAULT_OPTION.text = string.IsNullOrEmpty (param.defaultOption) ? DEFAULT_BACK_LABEL : param.defaultOption;
		onOptionButton = param.OnOptionButton;
		onBackButton = param.OnBackButton;
	}

	public void OnOption(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// Read before hiding: the callback may show this pooled dialog again and overwrite it.
		Action callback = onOptionButton;
		DialogManager.HideAndRun (this, callback);
	}

	public void OnBack(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		Action callback = onBackButton;
		DialogManager.HideAndRun (this, callback);
	}
}
