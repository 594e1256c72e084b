using UnityEngine;

/// <summary>
/// Asks before quitting: yes quits the game, no hides the dialog.
/// </summary>
public class ExitGameDialog : BaseDialog {
	public void OnYes(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// The save is already written by each change; quitting ends the host.
		Application.Quit ();
	}

	public void OnNo(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide (this);
	}
}
