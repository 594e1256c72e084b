/*
 * Dialog offering a combo pack: OK just closes it, while the buy button closes it and asks
 * ShopManager to buy pack 9.
 */
using UnityEngine;

public class BuyComboPack2Dialog : BaseDialog {
	private int comboPackValue = 9;
	
	public void OnOK(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide ();
	}
	
	public void OnBuyIAPPack(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide ();
		SingletonMono<ShopManager>.I.BuyAGamePack (comboPackValue);
	}
}
