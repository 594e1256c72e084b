/*
 * Shows three booster slots (index 0 power, 1 HP, 2 ki) with their stock from save data, and lets
 * the player mark which ones to use in the next match. When a slot's stock is zero or below,
 * clicking it offers a rewarded video through a confirmation dialog, and a finished video adds
 * three to that stock. Marks live in boostedInThisPlay and are cleared by Setup. OnNext spends one
 * unit of each marked booster outside training mode, sets the matching GameManager flags, starts
 * play and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterDialog : BaseDialog {
	/// <summary>
	/// One stock label per booster index; RefreshUI writes indexes 0 to 2 directly, so at least
	/// three are needed.
	/// </summary>
	public Text[] BoosterRemainText;
	/// <summary>
	/// Button labels indexed like BoosterRemainText; RefreshUI loops over this array's length and
	/// reads boostedInThisPlay at each index, so it must not hold more than three.
	/// </summary>
	public Text[] BoosterUseText;
	/// <summary>
	/// Marks boosters the player picked since Setup; a marked slot reads USED and is spent in
	/// OnNext.
	/// </summary>
	bool[] boostedInThisPlay = new bool[3];

	public override void Setup (DialogParams dialogParams)
	{
		// Clearing the marks on every Setup means a reused pooled instance starts with nothing
		// selected.
		boostedInThisPlay [0] = false;
		boostedInThisPlay [1] = false;
		boostedInThisPlay [2] = false;
		RefreshUI ();
	}

	private void RefreshUI(){
		BoosterRemainText [0].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostPower;
		BoosterRemainText [1].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostHp;
		BoosterRemainText [2].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostKi;
		for (int i = 0; i < BoosterUseText.Length; i++) {
			// A marked slot reads USED whatever its stock; otherwise the label follows the stock,
			// e.g. boostHp 0 gives the ad offer and boostHp 2 gives USE.
			if (boostedInThisPlay [i]) {
				BoosterUseText [i].text = "USED";
				continue;
			}
			if(i == 0){
				BoosterUseText [0].text = (SingletonMono<DataManager>.I.saveData.boostPower <= 0) ? "WATCH ADS\nFor Free Booster" : "USE";
				continue;
			}
			if(i == 1){
				BoosterUseText [1].text = (SingletonMono<DataManager>.I.saveData.boostHp <= 0) ? "WATCH ADS\nFor Free Booster" : "USE";
				continue;
			}
			if(i == 2){
				BoosterUseText [2].text = (SingletonMono<DataManager>.I.saveData.boostKi <= 0) ? "WATCH ADS\nFor Free Booster" : "USE";
			}
		}
	}

	public void OnBack(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide ();
	}

	public void AdsBoost(int boostType){
		// A click on a marked slot does nothing; with stock above zero the click only marks it,
		// and nothing is spent until OnNext.
		if (boostedInThisPlay [boostType])
			return;
		if ((boostType == 0 && SingletonMono<DataManager> .I.saveData.boostPower > 0) || (boostType == 1 && SingletonMono<DataManager> .I.saveData.boostHp > 0) || (boostType == 2 && SingletonMono<DataManager> .I.saveData.boostKi > 0)) {
			boostedInThisPlay[boostType] = true;
			RefreshUI();
			return;
		}

		int cacheValue = boostType;

		System.Action OnOptionButton = delegate() {
			// The ad is refused when save data records twenty or more rewarded views or no video
			// is ready, and a message dialog is shown instead.
			if(SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20 || !SingletonMono<AdsManager>.I.IsVideoAvaiable()){
				MessageDialogParams message = new MessageDialogParams();
				message.msg = "Ads not available! Please come back later!";
				DialogManager.Show(DialogIndex.MessageDialog, message);
				return;
			}

			SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "BOOSTER_TYPE_" + cacheValue);

			// Only a video that ends with no error grants the reward: three of the chosen booster,
			// then the view is recorded, data saved and labels redrawn so the slot reads USE.
			bool canShow = SingletonMono<AdsManager>.I.ShowVideo (delegate(AdsManager.AdsVideoEndError status) {
				if (status == AdsManager.AdsVideoEndError.None) {
					SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "BOOSTER_TYPE_" + cacheValue);
					if(cacheValue == 0){
						SingletonMono<DataManager>.I.saveData.boostPower += 3;
					}else if(cacheValue == 1){
						SingletonMono<DataManager>.I.saveData.boostHp += 3;
					}else{
						SingletonMono<DataManager>.I.saveData.boostKi += 3;
					}
					SingletonMono<DataManager>.I.ViewRewaredAds();
					SingletonMono<DataManager>.I.SaveGameData ();
					RefreshUI();
				}
			});

			// When ShowVideo reports it could not show the video, the same message as above is
			// shown.
			if(!canShow){
				MessageDialogParams message = new MessageDialogParams();
				message.msg = "Ads not available! Please come back later!";
				DialogManager.Show(DialogIndex.MessageDialog, message);
			}
		};

		MessageWithOptionDialogParams dialogParams = new MessageWithOptionDialogParams ();
		dialogParams.option = "Watch";
		dialogParams.defaultOption = "No";
		dialogParams.OnOptionButton = OnOptionButton;
		if (cacheValue == 0) {
			dialogParams.msg = string.Format ("Watch ads to boost 30% DMG for {0} matchs!!", 3);
		} else if (cacheValue == 1) {
			dialogParams.msg = string.Format ("Watch ads to boost 50% HP for {0} matchs!!", 3);
		} else {
			dialogParams.msg = string.Format ("Watch ads to have FULL KI for {0} matchs!!", 3);
		}
		// The Watch option runs OnOptionButton; no action is set for the No option or for
		// OnBackButton.
		DialogManager.Show (DialogIndex.MessageWithOptionDialog, dialogParams);
	}

	public void OnNext(){
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// All three flags are cleared first, so a booster from an earlier match does not carry
		// over unless marked again.
		SingletonMono<GameManager>.I.BoostPower = false;
		SingletonMono<GameManager>.I.BoostHp = false;
		SingletonMono<GameManager>.I.BoostKi = false;

		// In training mode nothing is spent and every flag stays false; otherwise each marked
		// booster with stock left costs one unit, e.g. boostKi 3 becomes 2 and BoostKi is set.
		if (SingletonMono<GameManager> .I.gameMode != GameMode.TRANING) {
			if(boostedInThisPlay[0] && SingletonMono<DataManager>.I.saveData.boostPower > 0){
				SingletonMono<DataManager>.I.saveData.boostPower -= 1;
				SingletonMono<GameManager>.I.BoostPower = true;
			}
			if(boostedInThisPlay[1] && SingletonMono<DataManager>.I.saveData.boostHp > 0){
				SingletonMono<DataManager>.I.saveData.boostHp -= 1;
				SingletonMono<GameManager>.I.BoostHp = true;
			}
			if(boostedInThisPlay[2] && SingletonMono<DataManager>.I.saveData.boostKi > 0){
				SingletonMono<DataManager>.I.saveData.boostKi -= 1;
				SingletonMono<GameManager>.I.BoostKi = true;
			}
		}

		// OnPlay runs after the flags are set, so play starts with the chosen boosters in place.
		SingletonMono<GameManager>.I.OnPlay ();
		DialogManager.Hide ();
	}
}
