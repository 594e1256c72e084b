/*
 * Drives the menu screens through the example host: daily rewards, casino, daily missions,
 * settings, mode and fighter selection, boosters, shop purchases, first-launch offers and stacked
 * dialogs. Each test boots as a fresh launch, issues handler and key commands, and reads back
 * views, dialog messages, the save data and the screen dump. Restart followed by Boot shows what
 * the save keeps across launches. Date-driven features are tested by moving saved timestamps
 * rather than the clock.
 */
using System;
using System.Reflection;
using OnePF;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The menu-side jobs, each driven through the example host's commands.</summary>
public class MenuTests : EngineTest
{
    private static DataManager Data { get { return SingletonMono<DataManager>.I; } }
    private static View Current { get { return Object.FindObjectOfType<ViewManager>().currentView; } }
    /// <summary>
    /// Reads the text of the open dialog and assumes that dialog is a MessageDialog.
    /// </summary>
    private static string Msg { get { return ((MessageDialog)Dialog).LBL_MSG.text; } }

    // The open dialog.
    private static BaseDialog Dialog
    {
        // A dialog that is current but inactive in the hierarchy counts as none, so a closed
        // dialog reads as null.
        get
        {
            BaseDialog d = DialogManager.CurrentDialog();
            return d != null && d.gameObject.activeInHierarchy ? d : null;
        }
    }

    private static T On<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // Boots to the menu as a new process would, with the game's statics as at start; inFirstFrame
    // runs before the first frame, as a script's Start would.
    private static void Boot(Action inFirstFrame = null)
    {
        // Static fields outlive a host boot, so they are reset by reflection to first-launch
        // values.
        typeof(MenuView).GetField("isFirstLaunch", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        typeof(CasinoView).GetField("rewardDatas", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Boot();
        // Runs after Boot creates the scene but before any frame advances.
        if (inFirstFrame != null)
            inFirstFrame();
        Host.Wait(3);
    }

    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Host.Execute(line);
    }

    private static bool Playing(string clip)
    {
        // True if any audio source in the scene is playing a clip with that name.
        return Engine.FindAll(typeof(AudioSource)).Exists(c => ((AudioSource)c).clip.name == clip && ((AudioSource)c).isPlaying);
    }

    [Fact]
    public void StartLoadsTheSaveAndShowsTheMenu()
    {
        Boot();

        Assert.True(Data.firstLaunch);
        Assert.IsType<MenuView>(Current);
        // The whole screen dump is compared, so the view must show exactly these two labels and no
        // dialog.
        Assert.Equal("view: MenuView (MenuView)\n  LBL_DAILY_LOGIN_TIME: CAN CLAIM\n  LBL_CASINO_TIME: FREE SPIN\ndialog: none\n", Host.Screen());
        Assert.False(SingletonMono<GlobalGUI>.I.loadMainMenu.gameObject.activeSelf);
        Assert.True(Playing("music_MAIN"));
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void NewDayResetsTasksAndPaysTheBonusDay()
    {
        Boot();
        // A last login dated yesterday makes this a new day, with two bonus days left.
        Data.saveData.lastLogin = DateTime.Now.AddDays(-1);
        Data.saveData.dailyDiamondRemain = 2;
        // Mission progress that the new day must clear.
        Data.UpdateDailyMission(1, 3);
        // Going to settings and back returns to the menu, and that return is what runs the new-day
        // check here.
        Run("MenuView.OnSetting", "wait 1", "SettingView.OnClose", "wait 1");

        // One bonus day is paid and counted off, leaving 1 of 2.
        Assert.Equal("You earned 25 diamond! Bonus remmains 1 days!", Msg);
        Assert.Equal(25, Data.diamond);
        Assert.Empty(Data.saveData.dailyTask);
        Assert.False(On<MenuView>().OBJ_DAILY_TASK_NOTE.activeSelf);

        // A second return on the same day pays nothing and leaves the count at 1.
        Run("MessageDialog.OnOK", "MenuView.OnSetting", "wait 1", "SettingView.OnClose", "wait 1");
        Assert.Equal(1, Data.saveData.dailyDiamondRemain);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void DailyLoginClaimsOnceThenCountsDownToMidnight()
    {
        Boot();
        MenuView menu = On<MenuView>();
        Run("MenuView.OnDailyLoginReward");

        Assert.Equal(DialogIndex.DailyLoginDialog, Dialog.dialogID);
        // Claiming records today's day of the month, which blocks a second claim.
        Assert.Equal(DateTime.Now.Day, Data.saveData.dayLogin);
        Assert.False(menu.OBJ_DAILY_LOGIN_NOTE.activeSelf);
        // The label counts down to the next midnight; a five-second margin absorbs the time taken
        // by the steps in between.
        double left = (DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
        Assert.InRange(TimeSpan.Parse(menu.LBL_DAILY_LOGIN_TIME.text).TotalSeconds, left - 5, left + 5);

        // A second tap the same day opens no dialog.
        Run("MessageDialog.OnOK", "MenuView.OnDailyLoginReward");
        Assert.Null(Dialog);

        // Clearing the recorded day makes the reward claimable again, and the label picks this up
        // within about a second.
        Data.saveData.dayLogin = 0;
        Host.Wait(1.1f);
        Assert.Equal("CAN CLAIM", menu.LBL_DAILY_LOGIN_TIME.text);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void CasinoSpinsAreCountedAndAReachedMissionPaysOnce()
    {
        Boot();
        // Two spins bought at 10 diamonds each, which completes the two-spin daily mission.
        Data.AddDiamond(20);
        Run("MenuView.OnCasino", "wait 1", "CasinoView.BuySpin", "wait 7", "MessageDialog.OnOK",
            "CasinoView.BuySpin", "wait 7", "MessageDialog.OnOK", "CasinoView.OnBack", "wait 1");
        Assert.True(On<MenuView>().OBJ_DAILY_TASK_NOTE.activeSelf);

        int zeni = Data.zeni;
        // Mission 4 is the casino one; claiming it pays 15 zeni.
        Run("MenuView.OnDailyMission", "button BTN_CLAIM 4", "DailyTaskPanel.OnClaim 4");
        Assert.Equal(zeni + 15, Data.zeni);
        Assert.Contains("Spin the casino wheel 2 times\n  LBL_PROGRESS: 2/2\n  LBL_REWARD: x15\n  LBL_CLAIM: CLAIMED", Host.Screen());
        // After the claim no mission is left to claim.
        Assert.False(On<DailyTaskPanel>().CheckDailyTask());
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void SettingsTogglesAreSavedAndSoundFollowsThem()
    {
        Boot();
        // Each toggle flips from its default on to off, as the labels show.
        Run("MenuView.OnSetting", "wait 1", "SettingView.OnSoundChange", "SettingView.OnMusicChange");
        Assert.Equal("view: SettingView (SettingView)\n  LBL_SOUND: OFF\n  LBL_MUSIC: OFF\ndialog: none\n", Host.Screen());

        Run("SettingView.OnCredit", "wait 1");
        Assert.Equal("view: CreditView (InfoView)\ndialog: none\n", Host.Screen());
        Run("InfoView.OnBack", "wait 1", "SettingView.OnClose", "wait 1");
        Assert.IsType<MenuView>(Current);
        Assert.False(Playing("sound_BACK"));
        Assert.False(Playing("music_MAIN"));

        // Both toggles must still be off after the save is reloaded.
        Restart();
        Assert.False(Data.isSoundOn);
        Assert.False(Data.isMusicOn);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void ModeSelectShowsTheModeAndGoesToItsScreen()
    {
        Boot();
        // One difficulty tap gives MEDIUM; mode 2 is survival, whose reward shows as unknown.
        Run("MenuView.OnStartGame", "wait 1", "SelectModeView.OnDifficultChange", "SelectModeView.OnSelectMode 2");
        SelectModeView select = On<SelectModeView>();
        Assert.Equal("SURVIVAL MODE", select.LBL_MODE_NAME.text);
        Assert.Equal("x???", select.LBL_REWARD.text);
        Assert.Equal("DIFFICULTY: MEDIUM", select.LBL_DIFFICULT.text);
        // The rule is record 6, that is MEDIUM (1) * 4 + SURVIVAL (2).
        Assert.Equal(ConfigDataManager.configGameMode.GetRecord(6).rule, select.LBL_RULE.text);

        Run("SelectModeView.OnSelectMode 0");
        // Story mode shows its fixed reward of 40.
        Assert.Equal("x 40", select.LBL_REWARD.text);
        Run("SelectModeView.OnGo", "wait 1");
        Assert.Equal(ViewIndex.VersusView, Current.viewID);
        Run("ArcadeView.OnBack", "wait 1", "SelectModeView.OnSelectMode 1", "SelectModeView.OnGo", "wait 1");
        Assert.Equal(ViewIndex.ArcadeView, Current.viewID);
        Assert.Equal(GameDifficult.MEDIUM, SingletonMono<GameManager>.I.gameDifficult);
        Run("ArcadeView.OnBack", "wait 1", "SelectModeView.OnBack", "wait 1");
        Assert.IsType<MenuView>(Current);
        Assert.Empty(Engine.caughtExceptions);

        Restart();
        Boot();
        // The chosen difficulty is saved and read back on the next launch.
        Assert.Equal(GameDifficult.MEDIUM, Data.saveData.gameDifficult);
    }

    [Fact]
    public void FighterIsRememberedLockedOneOffersTheShopStageCycles()
    {
        Boot();
        // A coming-soon fighter before the others: it shows no item, and the next item is VEGETA's.
        ConfigDataManager.configFighter.records.Insert(1, new ConfigFighterRecord { name = "SOON", price_type = CurrencyType.COMMING_SOON });
        Data.saveData.UnlockNewCharacter("VEGETA");
        Run("MenuView.OnStartGame", "wait 1", "SelectModeView.OnGo", "wait 1", "button BTN_CHOOSE 1", "ArcadeView.OnChangeStage");
        ArcadeView arcade = (ArcadeView)Current;
        // List item 1 maps to record 2 because the coming-soon record gets no item.
        Assert.Equal(2, Data.saveData.lastHeroChoose);
        Assert.Equal("fighter_02", arcade.charImage.Skeleton.Skin.Name);
        Assert.Equal("SKY TEMPLE", arcade.stageName.text);
        // One stage change moves from map 0 to map 1; two more wrap back to 0, so three stages
        // cycle.
        Assert.Equal(1, SingletonMono<GameManager>.I.map);
        Run("ArcadeView.OnChangeStage", "ArcadeView.OnChangeStage");
        Assert.Equal(0, SingletonMono<GameManager>.I.map);

        // Choosing a locked fighter offers the shop and leaves the remembered fighter at record 2.
        Run("ArcadeView.OnChangeStage", "button BTN_CHOOSE 0");
        Assert.Equal("This warrior hasn't unlocked!!", ((MessageWithOptionDialog)Dialog).LBL_MSG.text);
        Run("MessageWithOptionDialog.OnOption", "wait 1");
        Assert.IsType<ShopView>(Current);
        Assert.Equal(2, Data.saveData.lastHeroChoose);

        Run("ShopView.OnBack", "wait 1", "MenuView.OnStartGame", "wait 1", "SelectModeView.OnGo", "wait 1", "ArcadeView.OnChangeStage");
        Assert.Equal("SKY TEMPLE", arcade.stageName.text); // back at the first stage, one tap goes on to the second
        Assert.Equal(1, SingletonMono<GameManager>.I.map);
        // The remembered fighter's item is highlighted; the others keep a white background.
        Assert.NotEqual(Color.white, arcade.fighterListContent.GetChild(2).GetComponent<CharacterItem>().IMG_BG.color);
        Assert.Equal(Color.white, arcade.fighterListContent.GetChild(0).GetComponent<CharacterItem>().IMG_BG.color);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void BoosterInStockIsSpentOthersOfferAds()
    {
        Boot();
        Data.saveData.boostHp = 2;
        // Booster 1 is in stock and is spent; booster 0 has none, so it offers an ad instead.
        Run("MenuView.OnStartGame", "wait 1", "SelectModeView.OnGo", "wait 1", "ArcadeView.OnFight", "BoosterDialog.AdsBoost 1", "BoosterDialog.AdsBoost 0");
        Assert.Equal("Watch ads to boost 30% DMG for 3 matchs!!", ((MessageWithOptionDialog)Dialog).LBL_MSG.text);
        Run("MessageWithOptionDialog.OnOption");
        Assert.Equal("Ads not available! Please come back later!", Msg);
        Run("MessageDialog.OnOK");
        Assert.Equal("USED", ((BoosterDialog)Dialog).BoosterUseText[1].text);

        Run("BoosterDialog.OnNext", "wait 1");
        // Stock goes from 2 to 1 and only the HP boost is active for the match.
        Assert.Equal(1, Data.saveData.boostHp);
        Assert.True(SingletonMono<GameManager>.I.BoostHp);
        Assert.False(SingletonMono<GameManager>.I.BoostPower);
        Assert.IsType<PrepareFightView>(Current);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void MatchSetupDrawsTheOpponentAndStartsTheBattleLoad()
    {
        Boot();
        Run("MenuView.OnStartGame", "wait 1", "SelectModeView.OnSelectMode 0", "SelectModeView.OnGo", "wait 1", "ArcadeView.OnFight", "BoosterDialog.OnNext", "wait 1");
        GameManager game = SingletonMono<GameManager>.I;
        PrepareFightView prepare = (PrepareFightView)Current;
        ConfigFighterRecord npc = ConfigDataManager.configFighter.records[game.npc];
        // The drawn AI level must belong to the level-0 set used for this mode and difficulty.
        Assert.Contains(ConfigDataManager.configAI.GetAiLevel(0), r => r.id == game.GetEnemyAILevel());
        Assert.Equal("fighter_01", prepare.p1Image.Skeleton.Skin.Name);
        Assert.Equal(npc.skin_name, prepare.p2Image.Skeleton.Skin.Name);
        Assert.Empty(Engine.caughtExceptions);

        // After 2.7 more seconds the battle loading overlay is showing.
        Host.Wait(2.7f);
        Assert.True(SingletonMono<GlobalGUI>.I.loadBattle.gameObject.activeSelf);
    }

    [Fact]
    public void CasinoSpinsFreeEverySixHoursOrForDiamondsAndGivesThePrize()
    {
        Boot();
        Run("MenuView.OnCasino", "wait 1", "CasinoView.BuySpin");
        CasinoView casino = On<CasinoView>();
        // A fresh save has neither zeni nor diamonds, so a bought spin is refused.
        Assert.Equal("You don't have enough resources to spin!!", Msg);
        Run("MessageDialog.OnOK", "CasinoView.AdsSpin");
        Assert.Equal("Ads not available! Please come back later!", Msg);

        // The first free spin starts a six-hour cooldown; the second tap spends nothing, and the
        // prize is not paid until the wheel stops.
        Run("MessageDialog.OnOK", "CasinoView.FreeSpin", "wait 1", "CasinoView.FreeSpin");
        Assert.StartsWith("05:59:", casino.FreeText.text);
        Assert.Equal(0, Data.zeni + Data.diamond);
        Host.Wait(5.5f);
        Assert.StartsWith("Congratulations! You get ", Msg);
        // A spin's prize lies between 5 and 100 in zeni and diamonds together.
        Assert.InRange(Data.zeni + Data.diamond, 5, 100);
        Run("MessageDialog.OnOK");

        // Tops diamonds up to exactly 10, the price of one spin, which is then spent to zero.
        Data.AddDiamond(10 - Data.diamond);
        Run("CasinoView.BuySpin");
        Assert.Equal(0, Data.diamond);
        Host.Wait(6.5f);
        Run("MessageDialog.OnOK");

        // A watched ad (which the ad stand-in never fills) gives one spin, and the buttons come back.
        typeof(CasinoView).GetMethod("AdsVideoEnd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(casino, new object[] { AdsManager.AdsVideoEndError.None });
        // The buy button stays disabled while the wheel spins and comes back when it stops.
        Assert.False(casino.BuyButton.interactable);
        Host.Wait(6.5f);
        Assert.StartsWith("Congratulations! You get ", Msg);
        // The watched ad is counted once.
        Assert.Equal(1, Data.saveData.rewardVideoView);
        Assert.True(casino.BuyButton.interactable);
        Run("MessageDialog.OnOK");

        // A fighter prize unlocks that fighter straight away.
        casino.GetCasinoReward(CasinoRewardType.FIGHTER, 1);
        Assert.Equal("Congratulations! You unlock TORAKA!!", Msg);
        Assert.True(Data.IsUnlockCharacter("TORAKA"));

        Run("MessageDialog.OnOK", "CasinoView.OnBack", "wait 1");
        Assert.StartsWith("05:59:", On<MenuView>().LBL_CASINO_TIME.text);
        // A free spin dated six hours ago ends the cooldown; the menu label shows FREE SPIN again
        // within about a second.
        Data.saveData.lastFreeCasino = DateTime.Now.AddHours(-6);
        Host.Wait(1.1f);
        Assert.Equal("FREE SPIN", On<MenuView>().LBL_CASINO_TIME.text);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void ShopUnlocksWithZeniOrDiamondsAndPacksReachTheStore()
    {
        Boot();
        // Fighter 1 cannot be paid for with an empty wallet, and fighter 12 is unlocked by ads,
        // which are not available.
        Run("MenuView.OnShop", "wait 1", "ShopView.OnUnlock 1");
        Assert.Equal("You don't have enough resources to unlock this warrior!!", Msg);
        Run("MessageDialog.OnOK", "ShopView.OnUnlock 12");
        Assert.Equal("Ads not available! Please come back later!", Msg);

        Data.AddZeni(350);
        Data.AddDiamond(150);
        // Two unlocks spend 300 of the 350 zeni and all 150 diamonds.
        Run("MessageDialog.OnOK", "ShopView.OnUnlock 1", "ShopView.OnUnlock 3");
        Assert.True(Data.IsUnlockCharacter("VEGETA") && Data.IsUnlockCharacter("GOKU BLUE"));
        Assert.Equal(50, Data.zeni);
        Assert.Equal(0, Data.diamond);
        Assert.StartsWith("view: ShopView (ShopView)\n  LBL_ZENI: 50\n  LBL_DIAMOND: 0\n  LBL_PRICE: x0\n  LBL_UNLOCKED: UNLOCKED\n  LBL_PRICE: x800\n  LBL_UNLOCKED: UNLOCKED\n", Host.Screen());

        string asked = null;
        // The failed-purchase event carries the store's message, which must name the third diamond
        // pack's ID.
        OpenIABEventManager.purchaseFailedEvent += (code, msg) => asked = msg;
        Run("ShopView.OnBuyPack 2");
        Assert.Contains(ShopManager.AGame_DiamondPack_3, asked);
        Run("ShopView.OnBack", "wait 1");
        Assert.IsType<MenuView>(Current);
        Assert.Empty(Engine.caughtExceptions);

        // The fifth watched ad (which the ad stand-in never fills) unlocks FUTURE 17, kept after a restart.
        Data.saveData.totalAdsWatched = 4;
        Data.ViewRewaredAds();
        Assert.Equal("You have unlocked a new warrior through view Ads!!", Msg);
        Restart();
        Boot();
        Assert.True(Data.IsUnlockCharacter("FUTURE 17"));
    }

    [Fact]
    public void OffersComeAfterTheFirstLaunchInOrder()
    {
        // The first launch shows no offer; each later launch shows the next offer once the one
        // before it is bought.
        Boot();
        Assert.Null(Dialog);
        Restart();
        Boot();
        Assert.IsType<BuyStarterPackDialog>(Dialog);

        // Makes the next store purchase succeed so the offer sequence can move on.
        OpenIAB.SucceedNextPurchase();
        Run("BuyStarterPackDialog.OnBuyIAPPack");
        Assert.Equal("Starter Pack 1 purchase success", Msg);
        // A bought starter pack also hides its menu button.
        Assert.False(On<MenuView>().BTN_STARTER_PACK.gameObject.activeSelf);

        Restart();
        Boot();
        Assert.IsType<BuyComboPack1Dialog>(Dialog);
        OpenIAB.SucceedNextPurchase();
        Run("BuyComboPack1Dialog.OnBuyIAPPack");
        Restart();
        Boot();
        Assert.IsType<BuyComboPack2Dialog>(Dialog);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void EscapeOnTheMenuAsksAndYesQuits()
    {
        Boot();
        // Escape on the menu asks for confirmation before quitting.
        Run("key Escape 0.1");
        Assert.IsType<ExitGameDialog>(Dialog);
        Run("ExitGameDialog.OnYes");
        Assert.True(Engine.quitRequested);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void DialogShownOverAnotherReturnsToItWhenHidden()
    {
        // Shows a message before the first frame, while the menu is still starting.
        Boot(() => DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams { msg = "first frame" }));
        Assert.Equal("first frame", Msg);
        Run("MessageDialog.OnOK", "MenuView.OnDailyLoginReward");
        BaseDialog login = Dialog;
        // The exit dialog opens on top of the daily login dialog.
        Run("key Escape 0.1");
        Assert.IsType<ExitGameDialog>(Dialog);

        Run("ExitGameDialog.OnNo");
        // Answering no returns to the same login dialog, still visible.
        Assert.Same(login, Dialog);
        Assert.True(login.gameObject.activeInHierarchy);
        Run("MessageDialog.OnOK");
        // Once that last dialog closes, none is current at all.
        Assert.Null(DialogManager.CurrentDialog());
        Assert.Empty(Engine.caughtExceptions);
    }
}
