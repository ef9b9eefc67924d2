// Stand-in for the Google in-app billing plug-in (not the plug-in, no store): billing is
// supported; the inventory holds no purchases and no SKU details, and every purchase or consume
// fails, unless a test's own call adds some or lets purchases succeed. Nothing else sets those.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
    /// <summary>Test side only: purchases owned and SKU details known to the store.</summary>
    public static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
    public static readonly List<GoogleSkuInfo> skuDetails = new List<GoogleSkuInfo>();
    /// <summary>Test side only: lets purchaseProduct and consumeProduct succeed.</summary>
    public static bool purchasesSucceed;

    internal static void Reset()
    {
        owned.Clear();
        skuDetails.Clear();
        purchasesSucceed = false;
    }

    /// <summary>
    /// The key is ignored and billingSupportedEvent fires inside this call, before init returns, so
    /// a handler has to be subscribed first; the real plug-in hands the key to the store side and
    /// raises its events later, from native code.
    /// </summary>
    public static void init(string publicKey)
    {
        Host.Print("[billing] init");
        GoogleIABManager.billingSupportedEvent?.Invoke();
    }

    public static void queryInventory(string[] skus)
    {
        Host.Print("[billing] query inventory " + string.Join(",", skus));
        GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>(skuDetails));
    }

    public static void purchaseProduct(string sku)
    {
        Host.Print("[billing] purchase " + sku + (purchasesSucceed ? ": paid" : ": failed, unpaid"));
        if (!purchasesSucceed)
        {
            GoogleIABManager.purchaseFailedEvent?.Invoke("purchase of " + sku + " failed");
            return;
        }
        GooglePurchase purchase = new GooglePurchase(new Dictionary<string, object> { { "productId", sku }, { "purchaseTime", DateTime.UtcNow.Ticks } });
        owned.Add(purchase);
        GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = owned.Find(p => p.productId == sku);
        Host.Print("[billing] consume " + sku + (purchasesSucceed ? "" : ": failed"));
        if (!purchasesSucceed || purchase == null)
        {
            GoogleIABManager.consumePurchaseFailedEvent?.Invoke("consume of " + sku + " failed");
            return;
        }
        owned.Remove(purchase);
        GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase);
    }
}

public static class GoogleIABManager
{
    public static Action billingSupportedEvent;
    public static Action<string> billingNotSupportedEvent;
    public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static Action<GooglePurchase> purchaseSucceededEvent;
    public static Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static Action<string> purchaseFailedEvent;
    public static Action<string> consumePurchaseFailedEvent;

    public static void purchaseSucceeded1(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
}

public class GooglePurchase
{
    public string productId;
    public long purchaseTime;

    public GooglePurchase(Dictionary<string, object> dict)
    {
        productId = dict["productId"] as string;
        if (dict.ContainsKey("purchaseTime")) purchaseTime = Convert.ToInt64(dict["purchaseTime"]);
    }
}

public class GoogleSkuInfo
{
    public string productId, price, priceCurrencyCode;

    public GoogleSkuInfo(Dictionary<string, object> dict)
    {
        productId = dict["productId"] as string;
        price = dict["price"] as string;
        priceCurrencyCode = dict["price_currency_code"] as string;
    }
}
