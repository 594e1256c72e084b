/*
 * Drives the booted game through its store, offer wall, event tracking and assembly check, then
 * asserts on the shown dialog, saved data and console lines. Each test calls Boot first. Boot
 * sends Console output to a new StringWriter, boots the host and closes any open dialog, so later
 * checks of Shown start from nothing. PaidTap arms the store so that only the next purchase
 * succeeds, and a tap made without it fails. Dispose puts back the original console writer before
 * the base teardown runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OnePF;
using UnityEngine;
using Xunit;

public class StoreTests : EngineTest, IDisposable
{
    /// <summary>
    /// Captured when the test is constructed, before Boot replaces the writer, so Dispose can
    /// restore it.
    /// </summary>
    private readonly TextWriter console = Console.Out;

    private static DataManager Data { get { return SingletonMono<DataManager>.I; } }

    // The open dialog.
    private static BaseDialog Shown()
    {
        BaseDialog d = DialogManager.CurrentDialog();
        // A current dialog that is inactive in the hierarchy counts as nothing shown.
        return d != null && d.gameObject.activeInHierarchy ? d : null;
    }

    private static string Message()
    {
        // Throws if nothing is shown or the shown dialog is not a MessageDialog, which fails the
        // calling test.
        return ((MessageDialog)Shown()).LBL_MSG.text;
    }

    // Boots to the menu with no offer open (MenuView pops one up on any menu but the process's first);
    // console output goes to the returned writer until Dispose.
    private StringWriter Boot(bool toShop = false)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host.Boot();
        Host.Wait(4);
        // Hides one dialog per pass until none is active.
        while (Shown() != null)
            DialogManager.Hide();
        if (toShop)
        {
            Host.Execute("MenuView.OnShop");
            Host.Wait(2);
        }
        return output;
    }

    private static void PaidTap(string command)
    {
        // Must come before Execute, because the success applies only to the next purchase.
        OpenIAB.SucceedNextPurchase();
        Host.Execute(command);
    }

    public new void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
    }

    [Fact]
    public void UnpaidPurchaseGivesNothingAndTheNextOneStarts()
    {
        Boot();
        int failed = 0;
        // Counts every failed purchase, so the second assertion can tell whether the second
        // attempt reached the store at all.
        OpenIABEventManager.purchaseFailedEvent += (code, message) => failed++;
        Host.Execute("MenuView.OnStarterPack");
        Host.Execute("BuyStarterPackDialog.OnBuyIAPPack");

        Assert.Null(Shown());
        Assert.Equal(0, Data.zeni);
        Assert.Empty(Data.saveData.iapPurchased);
        Assert.False(Data.IsUnlockCharacter("VEGETA"));

        Host.Execute("MenuView.OnStarterPack");
        Host.Execute("BuyStarterPackDialog.OnBuyIAPPack");
        Assert.Equal(2, failed); // the first failure let the second purchase reach the store
    }

    [Fact]
    public void PaidPurchaseOfEachPackGivesItsReward()
    {
        Boot(true);
        ShopView shop = UnityEngine.Object.FindObjectOfType<ShopView>();

        PaidTap("ShopView.OnBuyPack 1");
        Assert.Equal("x225", ((BuyDiamondDialog)Shown()).LBL_DIAMOND.text);
        Assert.Equal("225", shop.LBL_DIAMOND.text);
        Host.Execute("BuyDiamondDialog.OnOK");
        // Pack 1 gave 225, and the total of 265 means pack 0 adds 40.
        PaidTap("ShopView.OnBuyPack 0");
        Assert.Equal(265, Data.diamond);

        PaidTap("ShopView.OnBuyPack 6");
        Assert.Equal("Starter Pack 1 purchase success", Message());
        // The starter pack adds 50 diamonds (265 + 50 = 315) and 50 zeni, and sets 30 daily
        // diamonds.
        Assert.Equal(315, Data.diamond);
        Assert.Equal("50", shop.LBL_ZENI.text);
        Assert.Equal(30, Data.saveData.dailyDiamondRemain);

        PaidTap("ShopView.OnBuyPack 7");
        Assert.Equal("Buff Win Gold purchase success", Message());
        Assert.True(Data.saveData.buffgold);

        DialogManager.Show(DialogIndex.BuyComboPack1Dialog, null);
        PaidTap("BuyComboPack1Dialog.OnBuyIAPPack");
        Assert.Equal("Combo Pack 1 purchase success", Message());
        Assert.True(Data.IsUnlockCharacter("GOKU BLUE"));
        DialogManager.Show(DialogIndex.BuyComboPack2Dialog, null);
        PaidTap("BuyComboPack2Dialog.OnBuyIAPPack");
        Assert.Equal("Combo Pack 2 purchase success", Message());
        Assert.True(Data.IsUnlockCharacter("ZENO"));

        // Expects one recorded purchase at indices 0, 1 and 6 to 9, and none elsewhere; for
        // example, i = 6 expects 1 and i = 10 expects 0.
        for (int i = 0; i < 12; i++)
            Assert.Equal(i < 2 || (i > 5 && i < 10) ? 1 : 0, Data.saveData.iapPurchased.GetValueOrDefault(ShopManager.AGamePack[i]));
        Assert.True(Data.saveData.isUnlockAds);

        // Consumed: the store's inventory holds nothing to give again.
        OpenIAB.queryInventory(ShopManager.AGamePack);
        Assert.Equal(315, Data.diamond);

        // Restart followed by Boot checks that the diamonds and the purchase record are read back
        // from the save.
        Restart();
        Boot();
        Assert.Equal(315, Data.diamond);
        Assert.Equal(1, Data.saveData.iapPurchased[ShopManager.AGamePack[9]]);
    }

    [Fact]
    public void OfferWallWithNoAdsSaysSoAndIsTracked()
    {
        StringWriter console = Boot();
        Host.Execute("MenuView.ShowOfferWall");

        Assert.Equal("Ads not available! Please come back later!", Message());
        Assert.Contains("[FB] LogAppEvent BUTTON_OFFER_WALL {have_offer_wall=0}", console.ToString());
    }

    [Fact]
    public void TrackedEventsReachFacebook()
    {
        StringWriter console = Boot(true);
        Host.Execute("ShopView.OnBuyPack 3");
        SingletonMono<TrackingManager>.I.TrackEvent("GAME_OVER");
        Engine.SetApplicationPause(true);
        Engine.SetApplicationPause(false);

        string[] lines = console.ToString().Split('\n', StringSplitOptions.TrimEntries);
        Assert.Contains("[FB] LogAppEvent CLICK_IAP {package=com.dragon.bigdiamond}", lines);
        Assert.Contains("[FB] LogAppEvent GAME_OVER", lines);
        // Pausing and then resuming must leave exactly two ActivateApp lines in the whole output.
        Assert.Equal(2, Array.FindAll(lines, l => l == "[FB] ActivateApp").Length);
    }

    [Fact]
    public void InjectedAssemblyShowsTheCheatMask()
    {
        Boot();
        GameObject mask = SingletonMono<GlobalGUI>.I.cheatMask;
        Assert.False(mask.activeSelf);

        string copy = Path.Combine(saveFolder, "Injected.dll");
        // The copy gets a new path under saveFolder, so LoadFile adds a distinct assembly instead
        // of returning the one already loaded.
        File.Copy(typeof(Engine).Assembly.Location, copy);
        Assembly.LoadFile(copy);
        // Gives the game time to notice the new assembly before the mask is read.
        Host.Wait(0.1f);
        Assert.True(mask.activeSelf);
    }
}
