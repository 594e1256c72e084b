/*
 * End-of-match results screen. Setup computes the Zeni reward and bonus, chooses which buttons
 * show for a win, a survival result or a defeat, and counts a daily mission. The button handlers
 * then credit Zeni, offer a rewarded video that doubles it, or revive the fighter for a video or 5
 * diamonds. zenium and bonus are set in Setup and read later by the claim paths, so Setup must run
 * first. While the view is enabled, an ads-availability callback greys out the video reborn
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = MyDebug;

public class RewardView : View {
	/// <summary>
	/// These fields pace interstitials in WalkedIn. adsCount starts at 2, so the first interstitial
	/// attempt comes on the second WalkedIn.
	/// </summary>
	private int adsFrequency = 1;
	private int adsCount = 2;
	
	public Text LBL_TITLE;
	public Text LBL_ZENIE;
	public Text LBL_REWARD;
	public Text LBL_BONUS;
	
	public GameObject BTN_CLAIM;
	public GameObject BTN_MAIN_MENU;
	public GameObject BTN_REBORN;
	public GameObject BTN_REBORN_DIAMOND;
	
	private int zenium = 0;
	private int bonus = 0;
	
	public override void Setup (ViewParams viewParams) {
		
		SingletonMono<InGameGUI>.I.HideAll ();
		
		//Reward By
		LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
		
		if (SingletonMono<GameManager>.I.isWin) {
			//Set And Show Win
			LBL_TITLE.text = "YOU WIN";
			
			//Perfect Win
			if (SingletonMono<GameManager>.I.isPrefectWin) {
				// A perfect win gives a flat bonus of 5, which becomes 10 under the gold buff.
				bonus = 5;
			}
			else {
				bonus = 0;
			}
			
			zenium = SingletonMono<GameManager>.I.GetZenieReward();
			
			//Buff Gold
			if (SingletonMono<DataManager>.I.saveData.buffgold) {
				bonus *= 2;
				zenium *= 2;
			}
			LBL_REWARD.text = string.Format("x{0}", zenium);
			LBL_BONUS.text = string.Format("x{0}", bonus);
			BTN_MAIN_MENU.SetActive(false); 
			BTN_REBORN.SetActive(false); 
			BTN_REBORN_DIAMOND.SetActive(false); 
			BTN_CLAIM.SetActive(true); 
		}
		else {
			
			// On a loss the bonus comes from the accumulated totalBonus, truncated to int.
			bonus = (int)SingletonMono<GameManager>.I.totalBonus;
			zenium = SingletonMono<GameManager>.I.GetZenieReward();
			
			//Buff Gold
			if (SingletonMono<DataManager>.I.saveData.buffgold) {
				bonus *= 2;
				zenium *= 2;
			}
			
			//Survival
			if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && zenium != 0) {
				LBL_TITLE.text = "RESULT";
				LBL_REWARD.text = string.Format("x{0}", zenium);
				LBL_BONUS.text = string.Format("x{0}", bonus);
				BTN_CLAIM.SetActive(true); 
				BTN_MAIN_MENU.SetActive(false); 
				BTN_REBORN.SetActive(false); 
				BTN_REBORN_DIAMOND.SetActive(false);
			}
			else {
				LBL_TITLE.text = "DEFEAT";
				LBL_REWARD.text = "x0";
				LBL_BONUS.text = "x0";
				BTN_CLAIM.SetActive(false); 
				BTN_MAIN_MENU.SetActive(true); 
				// The reborn buttons appear only while the reborn count is below the cap.
				if (SingletonMono<InGameManager>.I.RebornCounter < InGameManager.sMaxReborn) {
					BTN_REBORN_DIAMOND.SetActive(true); 
					BTN_REBORN.SetActive(true); 
				}
				else {
					BTN_REBORN_DIAMOND.SetActive(false); 
					BTN_REBORN.SetActive(false); 
				}
			}
		}
			
		//Daily Missions
		if (SingletonMono<GameManager>.I.gameMode == GameMode.STORY) {
			// Mission ids differ by mode: 2 for story, 1 for versus, 3 for survival. Any other
			// mode updates no mission.
			SingletonMono<DataManager>.I.UpdateDailyMission(2, 1);
		}
		else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS) {
			SingletonMono<DataManager>.I.UpdateDailyMission(1, 1);
		}
		else if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL) {
			SingletonMono<DataManager>.I.UpdateDailyMission(3, 1);
		}
		
		//Updaqte avaiable ads
		OnAvailableChange(false);
	}

	private void OnEnable()
	{
		SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(OnAvailableChange);
	}

	private void OnDisable()
	{
		SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(OnAvailableChange);
	}

	void OnAvailableChange(bool available)
	{
		bool videoAvailable = SingletonMono<AdsManager>.I.IsVideoAvaiable();
		var image = BTN_REBORN.GetComponent<Button>().image;
		// A null material restores the default look, while the grayscale material marks the video
		// as unavailable. The argument is ignored and availability is queried again.
		image.material = videoAvailable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
	}

	//Ingame
	public void OnClaim () {
		
		//Sound
		SingletonMono<AudioManager>.I.PlaySound (MenuSoundIndex.CLICK);
		
		//Num ads > 0 and can video
		if (SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 && SingletonMono<AdsManager>.I.IsVideoAvaiable())
		{
			// Doubling is offered only under the 20-video cap and when a video is ready. For
			// example, zenium 40 plus bonus 10 shows "50x2 Zeni".
			int reward = zenium + bonus;
			MessageWithOptionDialogParams dialogParams = new MessageWithOptionDialogParams();
			dialogParams.option = "Watch";
			dialogParams.defaultOption = "Claim";
			dialogParams.OnBackButton = Back;
			// Back credits the undoubled amount. Option plays the video, and its end handler
			// credits the result.
			dialogParams.OnOptionButton = Option;
			dialogParams.msg = string.Format("Watch ads to x2 your reward ({0}x2 Zeni)!!", reward);
			DialogManager.Show (DialogIndex.MessageWithOptionDialog, dialogParams);
		}
		else {
			
			//Get Zeniurm
			SingletonMono<DataManager>.I.AddZeni(zenium + bonus);
			
			//TO Menu
			SingletonMono<GameManager>.I.ClearToMenu();
			SingletonMono<InGameManager>.I.ChangeScene();
		}
	}
	//On Back
	void Back () {		
		//Get Zeniurm
		SingletonMono<DataManager>.I.AddZeni(zenium + bonus);
			
		//TO Menu
		SingletonMono<GameManager>.I.ClearToMenu();
		SingletonMono<InGameManager>.I.ChangeScene();
	}

	//Option
	void Option () {
		
		SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "Win_Reward");
		SingletonMono<AdsManager>.I.ShowVideo (OnVideoEnd);
	}

	//Button
	//BACK TO MAIN
	public void OnMainMenu () {

		
		//Sound
		SingletonMono<AudioManager>.I.PlaySound (MenuSoundIndex.CLICK);
		
		SingletonMono<GameManager>.I.ClearToMenu();
		SingletonMono<InGameManager>.I.ChangeScene();
		
	}
	
	public void OnReplay () {
		
		//Sound
		SingletonMono<AudioManager>.I.PlaySound (MenuSoundIndex.CLICK);
			
		//Relplay
		if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS) {
			SingletonMono<GameManager>.I.ResetVernusMatch();
		}
		else {
			SingletonMono<GameManager>.I.ResetNewMatch();
		}
		
		
		//Change Scene
		SingletonMono<InGameManager>.I.ChangeScene ();
	}

	public override void WalkedIn () {
		
		//Ads
		if (!SingletonMono<DataManager>.I.saveData.isUnlockAds) {
			adsCount--;
			if (adsCount <= 0) {
				// Only a shown interstitial resets the countdown, and the gap alternates between 3
				// and 1. After an ad is shown, the next try comes 3 visits later, then 1, then 3.
				// If the attempt fails, adsCount stays at or below 0, so the next visit tries
				// again.
				if (SingletonMono<AdsManager>.I.ShowInterstitial()) {
					if (adsFrequency == 1) {
						adsFrequency = 3;
					}
					else {
						adsFrequency = 1;
					}
					adsCount = adsFrequency;
				}
			}
        }
        base.WalkedIn();
	}
    
	#region reborn
	public void OnReborn()
	{
		MessageDialogParams dialogParams = new MessageDialogParams ();
		// This is the same 20-view cap and availability check as in OnClaim.
		if(SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20 || !SingletonMono<AdsManager>.I.IsVideoAvaiable()) {
			dialogParams.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
			return;
        }
		SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "Reborn");
		// A false return means playback didn't start, so the view stays and the player can choose
		// again.
		if (!SingletonMono<AdsManager>.I.ShowVideo(OnRebornVideoEnd))
		{
			dialogParams.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
		}
		else
		{
			// Leave this screen once the video has started.
			ViewManager.SwitchView(ViewIndex.EmptyView);
		}
	}

	public void OnRebornDiamond() {
		// Reviving costs 5 diamonds, and this balance check runs before Reborn spends them.
		if(SingletonMono<DataManager>.I.diamond < 5) {
			MessageDialogParams dialogParams = new MessageDialogParams();
			dialogParams.msg = "Don't have enought diamond!!";
			DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
			return;
		}

        Reborn();
    }

    void Reborn()
    {
        SingletonMono<DataManager>.I.SpendDiamond(5);
        ViewManager.SwitchView(ViewIndex.EmptyView);
		SingletonMono<InGameManager>.I.Reborn();
    }
	void OnRebornVideoEnd(AdsManager.AdsVideoEndError status) {
		// Only a fully watched video revives. Any other end status returns to the main menu
		// without credit.
		if (status == AdsManager.AdsVideoEndError.None) {
			SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "Reborn");
			SingletonMono<DataManager>.I.ViewRewaredAds();
				
			//Daily Missions
			SingletonMono<DataManager>.I.UpdateDailyMission(4, 1);
			
			//Reborn
			SingletonMono<InGameManager>.I.Reborn();
		}
		else {
			OnMainMenu();
		}
	}
	#endregion
	
	//After End Win
	void OnVideoEnd(AdsManager.AdsVideoEndError error) {
		
		// Any non-None status still pays the base amount. For example, zenium 40 and bonus 10 give
		// 50, or 100 when the video completes.
		int multiplier = 1;
		
		if (error == AdsManager.AdsVideoEndError.None) {
			//Tracking
			SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "Win_Reward");
			multiplier = 2;
			//Add
			SingletonMono<DataManager>.I.ViewRewaredAds();
		}
		
		//Update Zenium
		SingletonMono<DataManager>.I.AddZeni((zenium + bonus) * multiplier);

		SingletonMono<GameManager>.I.ClearToMenu();
		SingletonMono<InGameManager>.I.ChangeScene();
	}
}
