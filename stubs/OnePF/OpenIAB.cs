// Stand-in for the OpenIAB in-app billing plugin (namespace OnePF): a store that takes no payment.
// init reports billing as supported, the inventory is empty, and every purchase fails unless a test
// called OpenIAB.SucceedNextPurchase(). Every answer is raised at once, inside the call. Not the real
// plugin.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public class Options
    {
        public bool checkInventory = true;
        public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public string Sku { get; private set; }

        public string DeveloperPayload { get; private set; }

        internal Purchase(string sku, string developerPayload)
        {
            Sku = sku;
            DeveloperPayload = developerPayload;
        }
    }

    // The purchases the store holds for the user (bought, not yet consumed).
    public class Inventory
    {
        private readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        internal Inventory(IEnumerable<Purchase> owned)
        {
            foreach (Purchase p in owned)
            {
                purchases[p.Sku] = p;
            }
        }

        public bool HasPurchase(string sku)
        {
            return sku != null && purchases.ContainsKey(sku);
        }

        // The purchase of that sku, or null.
        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return sku != null && purchases.TryGetValue(sku, out p) ? p : null;
        }
    }

    public static class OpenIABEventManager
    {
        // The store stand-in never fails these ways, so some events are never raised.
#pragma warning disable CS0067
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;
#pragma warning restore CS0067

        static OpenIABEventManager()
        {
            Engine.reset += Clear;
        }

        // A reset destroys the listeners without OnDisable, so they are let go here.
        private static void Clear()
        {
            billingSupportedEvent = null;
            billingNotSupportedEvent = null;
            queryInventorySucceededEvent = null;
            queryInventoryFailedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
            consumePurchaseFailedEvent = null;
            transactionRestoredEvent = null;
            restoreSucceededEvent = null;
            restoreFailedEvent = null;
        }

        internal static void RaiseBillingSupported()
        {
            if (billingSupportedEvent != null)
            {
                billingSupportedEvent();
            }
        }

        internal static void RaiseQueryInventorySucceeded(Inventory inventory)
        {
            if (queryInventorySucceededEvent != null)
            {
                queryInventorySucceededEvent(inventory);
            }
        }

        internal static void RaisePurchaseSucceeded(Purchase purchase)
        {
            if (purchaseSucceededEvent != null)
            {
                purchaseSucceededEvent(purchase);
            }
        }

        internal static void RaisePurchaseFailed(int errorCode, string errorMessage)
        {
            if (purchaseFailedEvent != null)
            {
                purchaseFailedEvent(errorCode, errorMessage);
            }
        }

        internal static void RaiseConsumePurchaseFailed(string error)
        {
            if (consumePurchaseFailedEvent != null)
            {
                consumePurchaseFailedEvent(error);
            }
        }
    }

    public static class OpenIAB
    {
        // Error code of a purchase that was not paid for.
        internal const int PURCHASE_NOT_PAID = 1;

        private static readonly List<Purchase> owned = new List<Purchase>();
        private static bool succeedNextPurchase;

        static OpenIAB()
        {
            Engine.reset += Clear;
        }

        // Stand-in only, for tests: the next purchaseProduct succeeds (once).
        public static void SucceedNextPurchase()
        {
            succeedNextPurchase = true;
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            OpenIABEventManager.RaiseBillingSupported();
        }

        // Answers with the purchases held for the asked skus (none unless a purchase succeeded and was
        // not consumed).
        public static void queryInventory(string[] skus)
        {
            List<Purchase> held = new List<Purchase>();
            foreach (Purchase p in owned)
            {
                if (skus == null || Array.IndexOf(skus, p.Sku) >= 0)
                {
                    held.Add(p);
                }
            }

            OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(held));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!succeedNextPurchase)
            {
                OpenIABEventManager.RaisePurchaseFailed(PURCHASE_NOT_PAID, "The purchase of " + sku + " was not paid.");
                return;
            }

            succeedNextPurchase = false;
            Purchase purchase = new Purchase(sku, developerPayload ?? string.Empty);
            owned.Add(purchase);
            OpenIABEventManager.RaisePurchaseSucceeded(purchase);
        }

        // Takes the purchase out of the inventory; a purchase the store does not hold fails.
        public static void consumeProduct(Purchase purchase)
        {
            if (purchase == null || !owned.Remove(purchase))
            {
                OpenIABEventManager.RaiseConsumePurchaseFailed("The store holds no such purchase to consume.");
            }
        }

        private static void Clear()
        {
            owned.Clear();
            succeedNextPurchase = false;
        }
    }
}
