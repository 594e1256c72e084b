/*
 * A reward wheel screen that spins for one of three costs: a free spin every six hours, diamonds,
 * or a rewarded video. Each spin makes a weighted pick from a reward table, tweens the wheel to
 * that slot, and then grants the reward, with an offer to double it by watching an ad. The static
 * rewardDatas and fighterConfigId are built in OnEnable through PrepairRewardData and read by
 * Setup, Spin and GetCasinoReward, so Setup needs the table to be non-null. isBuying locks every
 * spin entry point from the start of a spin until GetCasinoReward finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CasinoView : View
{
    /// <summary>
    /// Setup indexes this array by (int)CasinoRewardType, so its order must follow the enum values.
    /// </summary>
    public Sprite[] RewardImageSprites;

    public Text zenie;
    public Text diamond;

    public GameObject RotateObject;

    /// <summary>
    /// RewardImages and RewardTexts are indexed by slot position in rewardDatas, so each needs at
    /// least eight entries.
    /// </summary>
    public Image[] RewardImages;
    public Text[] RewardTexts;

    public Button FreeButton;
    public Button BuyButton;
    public Button AdsButton;

    public Text FreeText;
    public Text BuyText;
    public Text AdsText;

    private const int BUY_AMOUNT = 10;
    /// <summary>
    /// 21600 seconds is six hours, counted from saveData.lastFreeCasino.
    /// </summary>
    private const int FREE_SPIN_COUNTDOWN = 21600;
    /// <summary>
    /// Once rewardVideoView reaches this cap, the ad spin is refused and the doubling offer is
    /// skipped.
    /// </summary>
    private const int MAX_REWARD_VIEW = 20;

    private class RewardEntry
    {
        public CasinoRewardType type;
        public int amount;
        /// <summary>
        /// A weight out of TOTAL_CHANCE. Both tables below sum to exactly 100000, so each entry's
        /// probability is chance / 100000.
        /// </summary>
        public int chance;

        public RewardEntry(CasinoRewardType _type, int _amount, int _chance)
        {
            this.type = _type;
            this.amount = _amount;
            this.chance = _chance;
        }

    }

    /// <summary>
    /// Static, so the table outlives a single view instance and is rebuilt only after a fighter
    /// reward resets it.
    /// </summary>
    private static RewardEntry[] rewardDatas;
    private const int TOTAL_CHANCE = 100000;
    /// <summary>
    /// Index into configFighter.records of the fighter on the wheel. It is -1 when the table has no
    /// FIGHTER entry.
    /// </summary>
    private static int fighterConfigId = -1;

    private enum SpinType
    {
        FreeSpin,
        DiamondSpin,
        VideoSpin,
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    /// <summary>
    /// Set when a spin starts and cleared in GetCasinoReward. FreeSpin, BuySpin and AdsSpin all
    /// return early while it is true.
    /// </summary>
    private bool isBuying;

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    private void AdsRewardAvaiableCallback(bool isAviable)
    {
        SetButtonInteractable();
    }

    private void SetButtonInteractable()
    {
        zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
        diamond.text = SingletonMono<DataManager>.I.diamond.ToString();

        BuyButton.interactable = !isBuying;
        AdsButton.interactable = !isBuying;
        FreeButton.interactable = !isBuying;

        // The ads button is only grayed out here and stays interactable. AdsSpin shows a message
        // instead when no video is available.
        AdsButton.image.material = SingletonMono<AdsManager>.I.IsVideoAvaiable() ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }

    private void PrepairRewardData()
    {
        // The table is built only once. If the fighter config is not loaded yet, rewardDatas stays
        // null and Setup would fail on it.
        if (rewardDatas != null || ConfigDataManager.configFighter == null)
        {
            return;
        }

        var fighters = ConfigDataManager.configFighter.records;

        // Scanning from the end picks the highest-index fighter that has a price, is still locked,
        // and is not priced in diamonds.
        for (int i = fighters.Count - 1; i >= 0; i--)
        {
            if (fighters[i].unlock_price > 0
                && !SingletonMono<DataManager>.I.IsUnlockCharacter(fighters[i].name)
                && fighters[i].price_type != CurrencyType.DIAMOND)
            {
                fighterConfigId = i;
                // Eight entries match the eight 45-degree slots used by Spin. The fighter always
                // sits in slot 0 with weight 100.
                rewardDatas = new RewardEntry[]
                {
                    new RewardEntry(CasinoRewardType.FIGHTER, 1, 100),
                    new RewardEntry(CasinoRewardType.ZENIE, 30, 4800),
                    new RewardEntry(CasinoRewardType.DIAMOND, 25, 6000),
                    new RewardEntry(CasinoRewardType.ZENIE, 20, 15000),
                    new RewardEntry(CasinoRewardType.DIAMOND, 50, 2400),
                    new RewardEntry(CasinoRewardType.ZENIE, 10, 50000),
                    new RewardEntry(CasinoRewardType.DIAMOND, 5, 20000),
                    new RewardEntry(CasinoRewardType.ZENIE, 100, 1700),
                };

                break;
            }
        }

        // The fallback table, used when no fighter qualifies, puts 100 diamonds at weight 100 in
        // slot 2 instead of a fighter.
        if (rewardDatas == null)
        {
            rewardDatas = new RewardEntry[]
            {
                new RewardEntry(CasinoRewardType.DIAMOND, 5, 20000),
                new RewardEntry(CasinoRewardType.ZENIE, 10, 50000),
                new RewardEntry(CasinoRewardType.DIAMOND, 100, 100),
                new RewardEntry(CasinoRewardType.ZENIE, 20, 15000),
                new RewardEntry(CasinoRewardType.DIAMOND, 50, 2400),
                new RewardEntry(CasinoRewardType.ZENIE, 30, 4800),
                new RewardEntry(CasinoRewardType.DIAMOND, 25, 6000),
                new RewardEntry(CasinoRewardType.ZENIE, 100, 1700),
            };
        }
    }

    private void OnEnable()
    {
        PrepairRewardData();

        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(AdsRewardAvaiableCallback);

        if (SingletonMono<DataManager>.I.saveData != null)
        {
            // If six hours have passed, the label reads FREE right away. Otherwise the countdown
            // coroutine rewrites it every second.
            if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >= FREE_SPIN_COUNTDOWN)
            {
                FreeText.text = "FREE";
            }
            else
            {
                StartCoroutine(CasinoCountdown());
            }
        }
        else
        {
            // With no save data yet, the coroutine first waits for it to appear.
            StartCoroutine(CasinoCountdown());
        }
    }

    private void OnDisable()
    {
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(AdsRewardAvaiableCallback);
    }

    public void FreeSpin()
    {
        if (isBuying) return;

        // Rejects the spin while time remains. For example, 100 seconds after the last free spin
        // leaves 21500 > 0.
        if (FREE_SPIN_COUNTDOWN
            - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds > 0)
            return;

        isBuying = true;
        Spin(SpinType.FreeSpin);

        SetButtonInteractable();

        // The timestamp is stored after the spin starts, and the countdown restarts from six
        // hours.
        SingletonMono<DataManager>.I.saveData.lastFreeCasino = DateTimeHelper.GetTimeNow();
        StartCoroutine(CasinoCountdown());
        SingletonMono<DataManager>.I.SaveGameData();
    }
    public void BuySpin()
    {
        if (isBuying) return;

        if (SingletonMono<DataManager>.I.diamond < BUY_AMOUNT)
        {
            MessageDialogParams content = new MessageDialogParams
            {
                msg = "You don't have enough resources to spin!!",
            };

            DialogManager.Show(DialogIndex.MessageDialog, content);
            return;
        }

        isBuying = true;
        // Diamonds are spent before the wheel turns, so a spin is never free if the later steps
        // fail.
        SingletonMono<DataManager>.I.SpendDiamond(BUY_AMOUNT);
        Spin(SpinType.DiamondSpin);

        SetButtonInteractable();
    }

    public void AdsSpin()
    {
        if (isBuying) return;

        // Also refuses once the daily video cap is reached, not only when no video is loaded.
        if (!SingletonMono<AdsManager>.I.IsVideoAvaiable() || SingletonMono<DataManager>.I.saveData.rewardVideoView >= MAX_REWARD_VIEW)
        {
            MessageDialogParams content = new MessageDialogParams
            {
                msg = "Ads not available! Please come back later!",
            };

            DialogManager.Show(DialogIndex.MessageDialog, content);
            return;
        }

        MessageWithOptionDialogParams msg = new MessageWithOptionDialogParams
        {
            option = "Watch",
            defaultOption = "Back",

            OnBackButton = () =>
            {

            },

            OnOptionButton = () =>
            {
                // The spin itself happens only in AdsVideoEnd, after the video reports its result.
                SingletonMono<AdsManager>.I.ShowVideo(AdsVideoEnd);
            },

            msg = "Watch ads video to spin casion for free!!",
        };

        DialogManager.Show(DialogIndex.MessageWithOptionDialog, msg);
    }

    void AdsVideoEnd(AdsManager.AdsVideoEndError error)
    {
        if (error == AdsManager.AdsVideoEndError.None)
        {
            // On a failed video, isBuying stays unchanged and no spin happens.
            isBuying = true;
            SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "SpinCasino");
            SpinAfterVideo(error);
        }
    }

    private void Spin(SpinType spinType = default(SpinType))
    {
        int rewardId = 0;
        // Weighted pick: rng lies in [0, 100000) and is reduced by each weight until it falls
        // below the current one. With the fallback table, rng 65000 fails slot 0 (20000), becomes
        // 45000, and lands in slot 1 (10 Zeni).
        int rng = Random.Range(0, TOTAL_CHANCE);
        for (int i = 0; i < rewardDatas.Length; i++)
        {
            rewardId = i;

            if (rng < rewardDatas[i].chance)
            {
                break;
            }

            rng -= rewardDatas[i].chance;
        }

        // Eight slots of 45 degrees each; slot i sits at -i*45.
        var slotAngle = 45;
        var startAngleZ = -rewardId * slotAngle;
        // odd is in -10..9 (the int Range max is exclusive) and jitters the stop inside the slot.
        // extraRound adds 12 to 17 full turns.
        var odd = Random.Range(-10, 10);
        var extraRound = Random.Range(12, 18);

        // Example: rewardId 2, odd 3, extraRound 12 gives -(-90 + 3 + 4320) = -4233, which is 87
        // degrees mod 360, near slot 2's 90.
        var zAngle = -(startAngleZ + odd + 360 * extraRound);
        float duration = 5.5f;

        var curRot = RotateObject.transform.rotation;

        Ease[] eases = new Ease[]
        {
            Ease.OutSine,
            Ease.OutQuad,
            Ease.OutCubic,
            Ease.OutQuart,
            Ease.OutQuint,
            Ease.OutExpo,
            Ease.OutCirc
        };

        // The rotation is tweened to Euler z = zAngle over 5.5 s with a random out-ease, so the
        // slowdown curve varies between spins but the stop angle does not.
        DOTween.To(() => RotateObject.transform.rotation, x => RotateObject.transform.rotation = x,
            new Vector3(curRot.x, curRot.y, zAngle), duration)
            .SetEase(eases[Random.Range(0, eases.Length)])
            .OnComplete(() =>
            {
                Dictionary<string, object> trackParams = new Dictionary<string, object>();

                trackParams["currency"] = spinType.ToString();

                SingletonMono<TrackingManager>.I.TrackEvent("CASINO", trackParams);

                // The reward is granted only after the wheel stops.
                StartCoroutine(UITransition(rewardDatas[rewardId].type, rewardDatas[rewardId].amount));
            });

        // The daily mission counts when the spin starts, not when the reward arrives.
        SingletonMono<DataManager>.I.UpdateDailyMission(IngameDailyMissionType.PLAY_CASINO, 1);
    }

    IEnumerator UITransition(CasinoRewardType type, int amount)
    {
        yield return new WaitForSeconds(0.5f);

        // The doubling offer appears only for currency rewards, below the video cap, with a video
        // ready.
        if (type != CasinoRewardType.FIGHTER 
            && SingletonMono<DataManager>.I.saveData.rewardVideoView < MAX_REWARD_VIEW
            && SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            MessageWithOptionDialogParams msg = new MessageWithOptionDialogParams
            {
                option = "Watch",
                defaultOption = "Claim",

                OnBackButton = () =>
                {
                    // Claim grants the base amount without an ad.
                    GetCasinoReward(type, amount);
                },

                OnOptionButton = () =>
                {
                    SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "Casino_Reward");
                    SingletonMono<AdsManager>.I.ShowVideo(error =>
                    {
                        // A failed or skipped video still grants the base amount and still counts
                        // a view.
                        var multipleAmount = 1;

                        if (error == AdsManager.AdsVideoEndError.None)
                        {
                            multipleAmount = 2;
                            SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "Casino_Reward");
                        }

                        SingletonMono<DataManager>.I.ViewRewaredAds();

                        GetCasinoReward(type, amount * multipleAmount);
                    });
                },

                msg = string.Format("Watch ads to x2 your reward ({0} {1})!!", amount * 2, type == CasinoRewardType.ZENIE ? "Zeni" : "Diamond"),
            };

            DialogManager.Show(DialogIndex.MessageWithOptionDialog, msg);
        }
        else
        {
            GetCasinoReward(type, amount);
        }
    }

    public void GetCasinoReward(CasinoRewardType type, int amount)
    {
        MessageDialogParams content = new MessageDialogParams();

        if (type == CasinoRewardType.ZENIE)
        {
            SingletonMono<DataManager>.I.AddZeni(amount);
            content.msg = string.Format("Congratulations! You get {0} Zeni from casino!!", amount);
        }
        else if (type == CasinoRewardType.DIAMOND)
        {
            SingletonMono<DataManager>.I.AddDiamond(amount);
            content.msg = string.Format("Congratulations! You get {0} Diamond from casino!!", amount);
        }
        else if (type == CasinoRewardType.FIGHTER)
        {
            // The fighter is unlocked as a ZENI purchase at price 0.
            SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ZENI, 0, ConfigDataManager.configFighter.records[fighterConfigId].name);
            content.msg = string.Format("Congratulations! You unlock {0}!!", ConfigDataManager.configFighter.records[fighterConfigId].name);

            // The table is rebuilt, so the next qualifying fighter or the fallback table takes the
            // slot, and Setup redraws the wheel.
            fighterConfigId = -1;

            rewardDatas = null;
            PrepairRewardData();
            Setup();
        }

        DialogManager.Show(DialogIndex.MessageDialog, content);

        // Releases the lock taken when the spin started and re-enables the buttons.
        isBuying = false;
        SetButtonInteractable();
    }

    IEnumerator CasinoCountdown()
    {
        yield return new WaitUntil(() => SingletonMono<DataManager>.I.saveData != null);

        // Starting at 1 makes the loop body run at least once.
        double timeLeft = 1;

        // The label is refreshed once a second until the remaining time goes negative, then it
        // switches to FREE.
        while (timeLeft >= 0)
        {
            timeLeft = FREE_SPIN_COUNTDOWN
                       - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;

            FreeText.text = ConvertSecondsToTimeString((int)timeLeft);
            yield return new WaitForSeconds(1);
        }

        yield return null;

        FreeText.text = "FREE";
        SetButtonInteractable();
    }

    /// <summary>
    /// Example: 3725 gives 01:02:05. Hours do not wrap, so 90000 gives 25:00:00.
    /// </summary>
    private string ConvertSecondsToTimeString(int seconds)
    {
        int sec = seconds % 60;
        int min = (seconds / 60) % 60;
        int hour = seconds / 3600;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
    }

    void SpinAfterVideo(AdsManager.AdsVideoEndError error)
    {
        if (error == AdsManager.AdsVideoEndError.None)
        {
            SingletonMono<DataManager>.I.ViewRewaredAds();
            SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "SpinCasino");

            Spin(SpinType.VideoSpin);
        }

        SetButtonInteractable();
    }

    public override void Setup(ViewParams viewParams = null)
    {
        for (int i = 0; i < rewardDatas.Length; i++)
        {
            if (rewardDatas[i].type == CasinoRewardType.FIGHTER)
            {
                // The fighter slot shows an avatar loaded from Resources by the config image name,
                // with no amount text.
                RewardImages[i].sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", ConfigDataManager.configFighter.records[fighterConfigId].image));

                RewardTexts[i].text = string.Empty;
            }
            else
            {
                RewardImages[i].sprite = RewardImageSprites[(int) rewardDatas[i].type];
                RewardTexts[i].text = rewardDatas[i].amount.ToString();
            }

            // Only diamond icons keep their aspect ratio.
            RewardImages[i].preserveAspect = rewardDatas[i].type == CasinoRewardType.DIAMOND;
        }

        BuyText.text = "x" + BUY_AMOUNT;

        SetButtonInteractable();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // The loading view plays first, and its callback then navigates back to the menu.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
        });
    }
}
