using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shop screen: one ShopItem per fighter that is not coming soon, the zeni and diamond balances,
/// and the store packs. Reached from the menu and ArcadeView through the loading view.
/// </summary>
public class ShopView : View
{
    #region VARIABLE
    public Text LBL_ZENI;
    public Text LBL_DIAMOND;
    public Transform shopItemContent;
    public GameObject shopItem;

    /// <summary>
    /// Built once, then reused by every later Setup.
    /// </summary>
    private List<ShopItem> listShopItem;

    /// <summary>
    /// Reward videos are capped at 20 counted views a day, as in BoosterDialog and CasinoView.
    /// </summary>
    private const int MAX_REWARD_VIEW = 20;
    #endregion

    #region Override From View
    public override void Setup(ViewParams viewParams)
    {
        if (listShopItem == null)
            InitShopItem();

        Refresh();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        // Closes the loading view opened by the screen that switched here.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    /// <summary>
    /// Redraws the balances and every item; ShopManager calls it through ViewManager.RefreshView
    /// after a purchase.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        LBL_ZENI.text = SingletonMono<DataManager>.I.zeni.ToString();
        LBL_DIAMOND.text = SingletonMono<DataManager>.I.diamond.ToString();

        if (listShopItem == null)
            return;

        var records = ConfigDataManager.configFighter.records;
        for (int i = 0; i < listShopItem.Count; i++)
        {
            var item = listShopItem[i];
            var record = records[item.fighterIndex];
            // Ads fighters count the total of ads watched, so their price shows it.
            item.SetPrice(record.price_type, record.unlock_price, SingletonMono<DataManager>.I.saveData.totalAdsWatched);
            item.SetUnlocked(SingletonMono<DataManager>.I.IsUnlockCharacter(record.name));
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// packIndex indexes ShopManager.AGamePack: 0-5 the diamond packs, 6 the starter pack, 7 the
    /// gold buff, 8-9 the combo packs, 10-11 the small combo packs.
    /// </summary>
    public void OnBuyPack(int packIndex)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<ShopManager>.I.BuyAGamePack(packIndex);
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(GoBack);
    }

    /// <summary>
    /// Unlocks the fighter at this index of ConfigFighter: zeni and diamond fighters are paid when
    /// the balance covers the price, ads fighters ask for a video. Items' BTN_UNLOCK buttons call it.
    /// </summary>
    public void OnUnlock(int fighterIndex)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        var record = ConfigDataManager.configFighter.records[fighterIndex];
        if (SingletonMono<DataManager>.I.IsUnlockCharacter(record.name))
            return;

        if (record.price_type == CurrencyType.ZENI || record.price_type == CurrencyType.DIAMOND)
        {
            int balance = (record.price_type == CurrencyType.ZENI) ? SingletonMono<DataManager>.I.zeni : SingletonMono<DataManager>.I.diamond;
            if (balance < record.unlock_price)
            {
                MessageDialogParams content = new MessageDialogParams();
                content.msg = "You don't have enough resources to unlock this warrior!!";
                DialogManager.Show(DialogIndex.MessageDialog, content);
                return;
            }

            SingletonMono<DataManager>.I.UnlockCharacterWithCost(record.price_type, record.unlock_price, record.name);
            Refresh();
        }
        else if (record.price_type == CurrencyType.ADS || record.price_type == CurrencyType.DIRECT_ADS)
        {
            WatchAdsToUnlock();
        }
    }
    #endregion

    #region Private Methods
    private void InitShopItem()
    {
        listShopItem = new List<ShopItem>();

        var records = ConfigDataManager.configFighter.records;
        for (int i = 0; i < records.Count; i++)
        {
            // Coming-soon fighters get no item, so the list can be shorter than the records.
            if (records[i].price_type == CurrencyType.COMMING_SOON) continue;
            // Per-iteration copy so each click handler keeps its own index.
            int fighterIndex = i;
            var itemObject = Instantiate(shopItem);
            itemObject.transform.SetParent(shopItemContent);
            itemObject.transform.localScale = Vector3.one;
            itemObject.SetActive(true);

            var item = itemObject.GetComponent<ShopItem>();
            item.fighterIndex = fighterIndex;
            item.IMG_FIGHTER.Skeleton.SetSkin(records[i].skin_name);
            item.IMG_FIGHTER.Skeleton.SetSlotsToSetupPose();
            item.BTN_UNLOCK.onClick.AddListener(() => OnUnlock(fighterIndex));
            listShopItem.Add(item);
        }
    }

    /// <summary>
    /// Each watched video counts towards every ads fighter; DataManager.ViewRewaredAds unlocks the
    /// ones whose total is reached.
    /// </summary>
    private void WatchAdsToUnlock()
    {
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= MAX_REWARD_VIEW || !SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            ShowAdsNotAvailable();
            return;
        }

        SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "UNLOCK_FIGHTER");
        bool canShow = SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError status) {
            // Only a fully watched video counts.
            if (status == AdsManager.AdsVideoEndError.None)
            {
                SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "UNLOCK_FIGHTER");
                SingletonMono<DataManager>.I.ViewRewaredAds();
                SingletonMono<DataManager>.I.SaveGameData();
                Refresh();
            }
        });

        if (!canShow)
            ShowAdsNotAvailable();
    }

    private void ShowAdsNotAvailable()
    {
        MessageDialogParams message = new MessageDialogParams();
        message.msg = "Ads not available! Please come back later!";
        DialogManager.Show(DialogIndex.MessageDialog, message);
    }
    #endregion

    #region Delgates
    private void GoBack()
    {
        ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
    }
    #endregion
}
