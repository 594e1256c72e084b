/*
 * Main menu screen that shows timers and badges for the daily login reward, the free casino spin,
 * the daily tasks and the starter pack, and routes button presses to other views and dialogs.
 * Setup reads save data through the DataManager singleton, picks at most one purchase popup, and
 * starts countdown coroutines that rewrite their labels once per second until a reward becomes
 * available. Screen switches go through the loading view, whose completion callback calls
 * ViewManager.SwitchView. WalkedOut stops the music and the daily login countdown.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuView : View
{
	public DailyTaskPanel							OBJ_DAILY_TASK_PANEL;
	public GameObject								OBJ_DAILY_TASK_NOTE;
	public Text										LBL_DAILY_LOGIN_TIME;
	public GameObject								OBJ_DAILY_LOGIN_NOTE;
	public Text										LBL_CASINO_TIME;
	public GameObject								OBJ_CASINO_NOTE;
	public Button									BTN_STARTER_PACK;
	public Text										LBL_STARTER_PACK_TIME;
	public GameObject								OBJ_STARTER_PACK_NOTE;
	public RectTransform							STARTER_PACK_GROUP;
	public Text                                     LBL_VERSION;
	

	private bool									isOpenDailyMission								= false;
	/// <summary>
	/// Static, so it outlives any one MenuView instance; it is true only until the first Setup call
	/// in the process finishes.
	/// </summary>
	private static bool								isFirstLaunch									= true;
	/// <summary>
	/// Counts Setup calls on this instance, so purchase popups are considered on calls 1, 3, 5 and
	/// so on (count 0, 2, 4).
	/// </summary>
	private int										countPopup										= 0;
	public override void Setup (ViewParams viewParams)
	{
		// The new-day reset runs first, so the reward checks below read save data that is already
		// up to date.
		SingletonMono<DataManager>.I.CheckResetNewDay();
		LBL_VERSION.text = "Version: " + Application.version;
		LBL_VERSION.transform.parent.gameObject.SetActive(false);
		StartDailyLoginReward();
		StartCasinoReward();
		CheckStarterPackTime();
		bool haveNote = OBJ_DAILY_TASK_PANEL.CheckDailyTask();
		OBJ_DAILY_TASK_NOTE.SetActive(haveNote);
		isOpenDailyMission = false;

		// The chain offers the next unbought item: the starter pack if it is not bought and this
		// is not the first launch, then the first combo once the starter pack is bought, then the
		// second combo once the first combo is bought. Each offer opens after a 1 second delay.
		if(countPopup % 2 == 0)
		{
			if((!SingletonMono<DataManager>.I.firstLaunch || !isFirstLaunch) && (!SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") || SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"]<= 0))
			{
				StartCoroutine(ShowStarterPackDialog2s());
			}
			else if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"]>0
				&& (!SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.combo5.5") || SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.combo5.5"] <=0))
			{
				StartCoroutine(ShowCombo2Pack1s());
			}		
			else if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.combo5.5") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.combo5.5"]>0
				&& (!SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.combo10.7") || SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.combo10.7"] <= 0))
			{
				StartCoroutine(ShowCombo3Pack2s());
			}		
		}
		// Incremented even when no popup was started, so the every-other-call rhythm does not
		// depend on purchases.
		countPopup ++;

		isFirstLaunch = false;
		Refresh();
	}

	public void ShowOfferWall()
	{
		if (SingletonMono<AdsManager>.I.IsOfferWallAvaiable ()) {
			SingletonMono<TrackingManager>.I.TrackEvent("BUTTON_OFFER_WALL", "have_offer_wall", "1");
			// The delegate runs only when the offer wall reports a reward. It shows the amount,
			// adds it as diamonds, saves and tracks it.
			if(SingletonMono<AdsManager>.I.ShowOfferWall(delegate(int diamond) {
				MessageDialogParams messageParams = new MessageDialogParams();
				messageParams.msg = string.Format("You get {0} diamond from free diamond!!", diamond);
				DialogManager.Show(DialogIndex.MessageDialog, messageParams);
				SingletonMono<DataManager>.I.AddDiamond(diamond);
				SingletonMono<DataManager>.I.SaveGameData();
				SingletonMono<TrackingManager>.I.TrackEvent("OFFER_WALL_REWARD", "amount", diamond.ToString());	
			})) {
			}

		} else {
			SingletonMono<TrackingManager>.I.TrackEvent("BUTTON_OFFER_WALL", "have_offer_wall", "0");

			MessageDialogParams messageParams = new MessageDialogParams();
			messageParams.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, messageParams);
			return;
		}
	}

	public override void WalkedIn ()
	{
		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
		SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(delegate {
		});
	}
    
    private void StartDailyLoginReward()
    {
       
        // Only the day-of-month number is compared with dayLogin, not the full date.
        if (DateTimeHelper.GetTimeNow().Day != SingletonMono<DataManager>.I.saveData.dayLogin)
        {
           
            OBJ_DAILY_LOGIN_NOTE.SetActive(true);
            LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
        }
        else
        {
            // Started by name, so WalkedOut can stop it with the string form of StopCoroutine.
            StartCoroutine("DailyLoginCountdown");
        }
    }

    private IEnumerator ShowCombo2Pack1s()
    {
        yield return new WaitForSeconds(1f);       
        DialogManager.Show(DialogIndex.BuyComboPack1Dialog, null);
    }
    private IEnumerator ShowCombo3Pack2s()
    {
        yield return new WaitForSeconds(1f);        
        DialogManager.Show(DialogIndex.BuyComboPack2Dialog, null);
    }

    private IEnumerator ShowStarterPackDialog2s()
    {
        yield return new WaitForSeconds(1f);
        BuyStarterPackDialogParams param = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, param);
    }
    public void OnStartGame()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
            ViewManager.SwitchView(ViewIndex.SelectModeView);
        });
    }

    public void OnShop()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
             ViewManager.SwitchView(ViewIndex.ShopView);

        });
    }

    public void OnHowToPlay()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
            ViewManager.SwitchView(ViewIndex.TutorialView);
        });
    }

    public void OnSetting()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
            ViewManager.SwitchView(ViewIndex.SettingView);
        });
    }
    
    public void OnCasino()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
            ViewManager.SwitchView(ViewIndex.CasinoView);
        });
    }

    public void OnStarterPack()
    {
        OBJ_STARTER_PACK_NOTE.SetActive(false);
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        BuyStarterPackDialogParams param = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, param);
    }

    public void OnDailyMission()
    {
        isOpenDailyMission = !isOpenDailyMission;
        if (isOpenDailyMission)
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            OBJ_DAILY_TASK_PANEL.Open();
        }
        else
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
            OBJ_DAILY_TASK_PANEL.Close();
        }
        // The note is hidden whether the panel was opened or closed.
        OBJ_DAILY_TASK_NOTE.SetActive(false);
    }

    public void ShowShopDialog()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
               ViewManager.SwitchView(ViewIndex.ShopView);
        });
    }

    public override void WalkedOut ()
	{
		SingletonMono<AudioManager>.I.StopMusic();
        // Only the daily login countdown is stopped here. CasinoCountdown is stopped by its own
        // exit condition in the loop.
        StopCoroutine("DailyLoginCountdown");
    }

    public void OnDailyLoginReward()
    {
       
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        var now = DateTimeHelper.GetTimeNow();
        
        // The claim happens only on a new day. StartDailyLoginReward then re-reads dayLogin to
        // choose between the claim label and the countdown.
        if (now.Day != SingletonMono<DataManager>.I.saveData.dayLogin)
        {
           
            SingletonMono<DataManager>.I.UpdateLoginReward(now.Day);
            DialogManager.Show(DialogIndex.DailyLoginDialog);
        }
        StartDailyLoginReward();
    }

	

    private IEnumerator DailyLoginCountdown()
    {
		OBJ_DAILY_LOGIN_NOTE.SetActive(false);

		// Loops while the saved login day is still today, refreshing the label each second, then
		// falls through to mark the reward claimable.
		while (DateTimeHelper.GetTimeNow().Day == SingletonMono<DataManager>.I.saveData.dayLogin) {
			LBL_DAILY_LOGIN_TIME.text = ConvertSecondToClock(SecondsRemainInDay());
			yield return new WaitForSeconds(1f);
		}
			
       OBJ_DAILY_LOGIN_NOTE.SetActive(true);
       LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
    }
    private void StartCasinoReward()
    {
        var dur = DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino;
      

        // 21600 seconds is 6 hours. For example, a last free spin 7 hours ago gives 25200 seconds,
        // so the note shows at once.
        if (dur.TotalSeconds >= 21600d)
        {
            OBJ_CASINO_NOTE.SetActive(true);
            LBL_CASINO_TIME.text = "FREE SPIN";
        }
        else
        {
            StartCoroutine("CasinoCountdown");
        }
    }
    private IEnumerator CasinoCountdown()
    {
		OBJ_CASINO_NOTE.SetActive(false);
        double dur = 0;
        while (true)
        {
            // Remaining seconds in the 6 hour window. For example, a spin 5 hours ago leaves 21600
            // - 18000 = 3600, shown as "01:00:00".
            dur = 21600d - (DateTimeHelper.GetTimeNow() -SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
           
            // Between 0 and 1 second left, the int cast shows "00:00:00" for one more tick before
            // this branch fires.
            if (dur < 0)
            {
                OBJ_CASINO_NOTE.SetActive(true);
                LBL_CASINO_TIME.text = "FREE SPIN";
                yield break;
            }
            LBL_CASINO_TIME.text = ConvertSecondToClock((int)dur);
            yield return new WaitForSeconds(1f);
        }
    }

    

    private void CheckStarterPackTime()
    {
        if(SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"]>0)
        {
            BTN_STARTER_PACK.gameObject.SetActive(false);
            return;
        }

        TimeSpan dur = DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime;
        // 60 * 60 * 99999 is 359,996,400 seconds, which fits in an int. The flag is true only when
        // that many seconds have passed since starterPackTime.
        bool alreadyBoughtStarterPack = (dur.TotalSeconds >= 60 * 60 * 99999);

        if (alreadyBoughtStarterPack)
        {
                BTN_STARTER_PACK.gameObject.SetActive(false);
                LBL_STARTER_PACK_TIME.gameObject.SetActive(false);
                STARTER_PACK_GROUP.localScale = new Vector3(1.3f, 1.3f, 1f);
                // Hides the group's third child by index, so it depends on the child order set in
                // the scene.
                STARTER_PACK_GROUP.GetChild(2).gameObject.SetActive(false);
        }
    }


    
    private int SecondsRemainInDay()
    {
        var now = DateTimeHelper.GetTimeNow();
        // End of today at 23:59:59.999, so the result runs from 86399 down to 0. For example,
        // 23:00:00 gives 3599.999, truncated to 3599.
        var endDay = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999);
        return (int)(endDay - now).TotalSeconds;
    }

    private string ConvertSecondToClock(int seconds)
    {
        // 3725 seconds splits into h=1, m=2, s=5, formatted as "01:02:05". Hours are not wrapped
        // at 24.
        int s = seconds % 60;
        int m = (seconds / 60) % 60;
        int h = (seconds / 60) / 60;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
    }

    public override bool PreWalkIn ()
	{
		SingletonMono<UI2DManager>.I.ShowUI (UI2DManager.UI2D.MENU);
		return base.PreWalkIn ();
	}

    private void Update()
    {
        // Each press opens another exit dialog. On Android, Unity maps the back button to Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DialogManager.Show(DialogIndex.ExitGameDialog);
        }
    }

	public override void Refresh()
	{
		base.Refresh ();
        // Repeats the button rule from CheckStarterPackTime so a purchase made while the menu is
        // open hides the button. It only hides the button and never shows it again.
        if ((SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0) || ((DateTimeHelper.GetTimeNow() -SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 60 * 60 * 99999))
			BTN_STARTER_PACK.gameObject.SetActive(false);
	}

    #region ADS
    public void OnAdsAchievement()
	{
		DialogManager.Show(DialogIndex.AchievementDialog);
	}
	#endregion
}
