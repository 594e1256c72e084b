/*
 * Sells a fixed set of in-app packs through OpenIAB on the Google store and grants their rewards
 * into the saved game data. Start maps each SKU and initializes billing; once billing is reported
 * supported, the inventory is queried and any owned purchases are granted and consumed. A fresh
 * purchase starts in BuyAGamePack, comes back through Event_PurchaseSucceeded, and goes to
 * GetAndUnlockPack, which applies the reward, saves and refreshes the view. The
 * isProcessingPurchase flag allows one purchase at a time and is cleared by the grant or by a
 * failure event.
 */
using UnityEngine;
using OnePF;
using System;

public class ShopManager : SingletonMono<ShopManager>
{
    #region Define Private
    const string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    #endregion // Define Private

    #region Define Public
    public const string AGame_DiamondPack_1 = "com.dragon.tinydiamond";
    public const string AGame_DiamondPack_2 = "com.dragon.littlediamond";
    public const string AGame_DiamondPack_3 = "com.dragon.mediumdiamond";
    public const string AGame_DiamondPack_4 = "com.dragon.bigdiamond";
    public const string AGame_DiamondPack_5 = "com.dragon.superbigdiamond";
    public const string AGame_DiamondPack_6 = "com.dragon.hugediamond";
    public const string AGame_StarterPack_1 = "com.dragon.starterpack";
    public const string AGame_BuffGoldPack = "com.dragon.goldbuff";
    public const string AGame_ComboPack_1 = "com.dragon.combo5.5";
    public const string AGame_ComboPack_2 = "com.dragon.combo10.7";
    public const string AGame_PoorComboPack_1 = "com.dragon.combo1.5";
    public const string AGame_PoorComboPack_2 = "com.dragon.combo1.7";

    /// <summary>
    /// Order matters: GetAndUnlockPack uses the position in this array to index the diamond reward
    /// table, so the six diamond packs must stay first and in ascending order, and BuyAGamePack
    /// takes an index into this array.
    /// </summary>
    public static readonly string[] AGamePack =
    {
        AGame_DiamondPack_1,
        AGame_DiamondPack_2,
        AGame_DiamondPack_3,
        AGame_DiamondPack_4,
        AGame_DiamondPack_5,
        AGame_DiamondPack_6,
        AGame_StarterPack_1,
        AGame_BuffGoldPack,
        AGame_ComboPack_1,
        AGame_ComboPack_2,
        AGame_PoorComboPack_1,
        AGame_PoorComboPack_2
    };
    #endregion // Define Public

    #region Attribute
    /// <summary>
    /// Set when a purchase request is sent and cleared in GetAndUnlockPack, Event_PurchaseFailed or
    /// Event_ConsumePurchaseFailed; while true, further buy requests are ignored.
    /// </summary>
    bool isProcessingPurchase = false;
    /// <summary>
    /// Holds the inventory from the most recent successful query.
    /// </summary>
    OnePF.Inventory currentInventory;
    #endregion // Attribute

    #region Event
    #endregion // Event

    #region Define
    static int[] BuyBuffGoldPrice = { 400, 1000 };
    #endregion // Define

    #region Method on Editor
    #endregion // Method on Editor

    #region Method MonoBehaviour
    /// <summary>
    /// Subscriptions are paired one to one with the removals in OnDisable, so re-enabling the
    /// object never registers a handler twice and a disabled object receives no billing callbacks.
    /// </summary>
    void OnEnable()
    {
        OpenIABEventManager.billingSupportedEvent += Event_BillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += Event_BillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent += Event_QueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent += Event_QueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += Event_PurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += Event_PurchaseFailed;
        OpenIABEventManager.consumePurchaseFailedEvent += Event_ConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += Event_TransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += Event_RestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += Event_RestoreFailed;
    }
    void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= Event_BillingSupported;
        OpenIABEventManager.billingNotSupportedEvent -= Event_BillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent -= Event_QueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent -= Event_QueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent -= Event_PurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= Event_PurchaseFailed;
        OpenIABEventManager.consumePurchaseFailedEvent -= Event_ConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent -= Event_TransactionRestored;
        OpenIABEventManager.restoreSucceededEvent -= Event_RestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent -= Event_RestoreFailed;
    }
    void Start()
    {
        // Keeps the shop alive across scene loads, so store callbacks that arrive after a scene
        // change still find their handlers.
        DontDestroyOnLoad(this);
        // Map skus
        for (int i = 0; i < AGamePack.Length; i++)
            OpenIAB.mapSku(AGamePack[i], OpenIAB_Android.STORE_GOOGLE, AGamePack[i]);

        // Configure and init store
        Options option = new Options();
        // SKUs are mapped above before init because the store must already know them; automatic
        // inventory checking is off here because the inventory is requested by hand in
        // Event_BillingSupported.
        option.checkInventory = false;
        option.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        // Full verification needs the store's public key, registered under the same store id used
        // for the SKU mapping.
        option.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, GooglePlayPublicKey);
        OpenIAB.init(option);
    }
    #endregion // Method MonoBehaviour

    #region Event
    private void Event_BillingNotSupported(string obj)
    {
    }

    private bool IsValidPurchaseState(string payload)
    {
        return true;
    }

    /// <summary>
    /// Querying every known SKU catches purchases that were paid for but never granted or consumed.
    /// </summary>
    private void Event_BillingSupported()
    {
        // Request the store inventory
        OpenIAB.queryInventory(AGamePack);
    }

    /// <summary>
    /// Clearing the flag here lets the player try again after a failed consume.
    /// </summary>
    private void Event_ConsumePurchaseFailed(string obj)
    {
        isProcessingPurchase = false;
    }
    /// <summary>
    /// Each owned purchase is granted before it is consumed, so the reward is never lost if
    /// consuming fails. With no owned packs, the loop does nothing and only the view is refreshed.
    /// </summary>
    private void Event_QueryInventorySucceeded(Inventory inventory)
    {
        currentInventory = inventory;

        for (int i = 0; i < AGamePack.Length; i++)
        {
            if (inventory.HasPurchase(AGamePack[i]))
            {
                var prod = inventory.GetPurchase(AGamePack[i]);

                if (prod != null)
                {
                    GetAndUnlockPack(prod);
                    // Consuming removes ownership so the same consumable pack can be bought again
                    // and is not granted twice on the next query.
                    OpenIAB.consumeProduct(prod);
                }
            }
        }
        ViewManager.RefreshView();
    }

    private void Event_TransactionRestored(string transactionIdentifier)
    {
        // iOS only event
    }
    private void Event_QueryInventoryFailed(string obj)
    {
    }
    private void Event_RestoreSucceeded()
    {
        // iOS only event
    }
    /// <summary>
    /// Grant first, then consume, the same order as in the inventory query.
    /// </summary>
    private void Event_PurchaseSucceeded(Purchase purchase)
    {
        // Check if it's a known purchase
        if (!IsValidPurchaseState(purchase.DeveloperPayload))
            return;

        // Give the user the thing he has bought
        GetAndUnlockPack(purchase);

        // Consuming the purchased product
        OpenIAB.consumeProduct(purchase);
    }
    /// <summary>
    /// Resetting the flag re-enables the buy buttons after a cancelled or failed purchase; the
    /// error itself is not shown.
    /// </summary>
    private void Event_PurchaseFailed(int errorCode, string errorMessage)
    {
        isProcessingPurchase = false;
    }
    private void Event_RestoreFailed(string error)
    {
        // iOS only event
    }
    #endregion // Event

    #region Method
    /// <summary>
    /// packIndex must lie from 0 to AGamePack.Length - 1, otherwise indexing the array throws
    /// before any request is sent.
    /// </summary>
    public void BuyAGamePack(int packIndex)
    {
        // A second tap while a purchase is pending is dropped rather than queued.
        if (isProcessingPurchase)
            return;

        SingletonMono<TrackingManager>.I.TrackEvent("CLICK_IAP", "package", AGamePack[packIndex]);
        isProcessingPurchase = true;
        // The developer payload is sent empty.
        OpenIAB.purchaseProduct(AGamePack[packIndex], string.Empty);
    }
    /// <summary>
    /// Finds the pack whose SKU matches the purchase, applies its reward, counts and saves it, then
    /// always clears the purchase flag and refreshes the view, even when no SKU matches.
    /// </summary>
    private void GetAndUnlockPack(OnePF.Purchase purchase)
    {
        for (int i = 0; i < AGamePack.Length; i++)
        {
            if (purchase.Sku == AGamePack[i])
            {
                var buyCounter = SingletonMono<DataManager>.I.saveData.iapPurchased;

                // Creates the counter entry at zero so the increment below always finds a key.
                if (!buyCounter.ContainsKey(AGamePack[i]))
                    buyCounter[AGamePack[i]] = 0;

                // Every recognized pack, whatever its type, also turns on the ads unlock.
                SingletonMono<DataManager>.I.saveData.isUnlockAds = true;

                switch (AGamePack[i])
                {
                    case AGame_DiamondPack_1:
                    case AGame_DiamondPack_2:
                    case AGame_DiamondPack_3:
                    case AGame_DiamondPack_4:
                    case AGame_DiamondPack_5:
                    case AGame_DiamondPack_6:
                        // The reward is read by the pack's position i, e.g. the third diamond pack
                        // gives 400; with the first-purchase bonus it gets half again, 400 + 400 /
                        // 2 = 600, and the first pack gives 40 + 20 = 60.
                        int[] DiamondReward = { 40, 150, 400, 1000, 3000, 7000 };
                        int reward = DiamondReward[i];
                        if (SingletonMono<DataManager>.I.hasFirstPurchaseBonus)
                        {
                            reward += (DiamondReward[i]) / 2;
                        }
                        SingletonMono<DataManager>.I.saveData.diamond += reward;
                        var param = new BuyDiamondDialogParams();
                        param.diamond = reward;
                        DialogManager.Show(DialogIndex.BuyDiamondDialog, param);

                        break;
                    case AGame_StarterPack_1:
                        SingletonMono<DataManager>.I.saveData.zeni += 50;
                        SingletonMono<DataManager>.I.saveData.diamond += 50;
                        // The daily diamond allowance is set to 30, not added to.
                        SingletonMono<DataManager>.I.saveData.dailyDiamondRemain = 30;
                        // Each unlock is guarded by IsUnlockCharacter, so buying again never
                        // unlocks a character twice.
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("VEGETA")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("VEGETA");
                        var param1 = new MessageDialogParams();

                        param1.msg = "Starter Pack 1 purchase success";

                        DialogManager.Show(DialogIndex.MessageDialog, param1);
                        break;
                    case AGame_BuffGoldPack:
                        SingletonMono<DataManager>.I.saveData.buffgold = true;

                        var param2 = new MessageDialogParams();
                        param2.msg = "Buff Win Gold purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, param2);
                        break;
                    // The two SKUs in each combo pair grant the same characters and message.
                    case AGame_ComboPack_1:
                    case AGame_PoorComboPack_1:
                        //COMBO Pack 1
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ULTRA JIREN")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ULTRA JIREN");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU BLUE")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU BLUE");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOD BLACK GOKU")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOD BLACK GOKU");
                        var param3 = new MessageDialogParams();
                        param3.msg = "Combo Pack 1 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, param3);
                        break;
                    case AGame_ComboPack_2:
                    case AGame_PoorComboPack_2:
                        //COMBO Pack 2
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("NEW SAIYAN")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("NEW SAIYAN");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ZENO")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ZENO");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("CHAMPA U6")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("CHAMPA U6");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("JIREN")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("JIREN");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("HIT")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("HIT");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("TOPU 1")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("TOPU 1");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("BLUE VEGETA")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("BLUE VEGETA");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FRIEZA GOLD")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FRIEZA GOLD");
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FUTURE 17")) SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FUTURE 17");
                        var param4 = new MessageDialogParams();
                        param4.msg = "Combo Pack 2 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, param4);
                        break;
                }

                // The buy is tracked and counted only after the reward is applied, and
                // SaveGameData writes the reward, counter and ads flag together; the break stops
                // the scan at the first matching SKU.
                SingletonMono<TrackingManager>.I.TrackEvent("BUY_IAP", "package", AGamePack[i]);
                buyCounter[AGamePack[i]] += 1;
                SingletonMono<DataManager>.I.SaveGameData();
                break;
            }
        }

        // Reached on every path, including an unknown SKU, so the buy lock never stays set after a
        // grant attempt.
        isProcessingPurchase = false;
        ViewManager.RefreshView();
    }
    #endregion // Method
}
