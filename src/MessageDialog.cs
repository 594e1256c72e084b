using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with one OK button. The DailyLoginDialog and AchievementDialog prefabs use this class
/// too: they are shown without params and keep the text of their prefab.
/// </summary>
public class MessageDialog : BaseDialog {
	public Text LBL_MSG;

	public override void Setup (DialogParams dialogParams)
	{
		MessageDialogParams param = dialogParams as MessageDialogParams;
		if (param != null)
			LBL_MSG.text = param.msg;
	}

	public void OnOK(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide (this);
	}
}
