using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the diamonds a diamond pack gave; ShopManager shows it after the purchase.
/// </summary>
public class BuyDiamondDialog : BaseDialog {
	public Text LBL_DIAMOND;

	public override void Setup (DialogParams dialogParams)
	{
		BuyDiamondDialogParams param = dialogParams as BuyDiamondDialogParams;
		int diamond = (param != null) ? param.diamond : 0;
		LBL_DIAMOND.text = string.Format ("x{0}", diamond);
	}

	public void OnOK(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide (this);
	}
}
