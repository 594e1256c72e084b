using UnityEngine;

/// <summary>
/// The starter pack offer; MenuView shows it. The pack's content is given by ShopManager on
/// purchase.
/// </summary>
public class BuyStarterPackDialog : BaseDialog {
	/// <summary>
	/// Pack id handed to ShopManager.BuyAGamePack: AGame_StarterPack_1.
	/// </summary>
	int starterPackValue = 6;

	public void OnOK(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide (this);
	}

	public void OnBuyIAPPack(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// Hidden before the purchase call, so any dialog it shows lands above the previous one.
		DialogManager.Hide (this);
		SingletonMono<ShopManager>.I.BuyAGamePack (starterPackValue);
	}
}
