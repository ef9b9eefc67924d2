/*
 * Wraps Google Play in-app billing for a single ad-removal pack. Start calls GoogleIAB.init, and
 * once billing is reported as supported it queries the inventory for the skus. The inventory
 * handler passes an owned remove-ads purchase to GoogleIABManager.purchaseSucceeded1. Purchase and
 * consume results go to two handlers, which call AdController.RemoveAds for the first sku and
 * forward to the static OnPurchaseSucc and OnPurchaseFail callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreManager : MonoBehaviour {

    public static StoreManager _instance;

    
    /// <summary>
    /// Stays false until billingSupportedEvent arrives, so Purchase does nothing before then or
    /// when billing is unsupported.
    /// </summary>
    private bool isBillingSupported;

    List<GooglePurchase> lstPurchase;
    public List<GoogleSkuInfo> lstSkus;

    public static Action<GooglePurchase> OnPurchaseSucc;
    public static Action<string> OnPurchaseFail;

    private string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    public string[] skus = { "pack.removeads" };

    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += HandlebillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += HandlebillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += HandlequeryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent += HandlepurchaseSucceededEvent;
        // Consume success and failure reuse the purchase handlers, so a consumed remove-ads sku
        // also reaches AdController.RemoveAds and OnPurchaseSucc.
        GoogleIABManager.consumePurchaseSucceededEvent += HandlepurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += HandlepurchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent += HandlepurchaseFailedEvent;
    }
    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= HandlebillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= HandlebillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= HandlequeryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent -= HandlepurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= HandlepurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= HandlepurchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= HandlepurchaseFailedEvent;
    }

    

    
    void HandlequeryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
    {
        Debug.Log("Inventory succeeded");
        // Both lists are replaced wholesale. Purchase decides between buying and consuming from
        // lstPurchase as it stood after the last inventory query.
        lstPurchase = arg1;
        lstSkus = arg2;
        Debug.Log("purchased count : " + lstPurchase.Count);
        Debug.Log("Not purchased count : " + lstSkus.Count);
        foreach (GooglePurchase purchase in lstPurchase)
        {
            Debug.Log("purchased:" + purchase.productId + purchase.purchaseTime);
            if(purchase.productId == skus[0])
            {
                // The new purchase is built from a dictionary holding only productId; no other
                // field of the owned purchase is passed in.
                GooglePurchase purchaseLocal = new GooglePurchase(new Dictionary<string, object> {
                  { "productId", purchase.productId }
                });
                GoogleIABManager.purchaseSucceeded1(purchaseLocal);

            }
        }

        foreach (GoogleSkuInfo sku in lstSkus)
        {
            Debug.Log("Not purchased:" + sku.productId + sku.price);
        }
    }
    void HandlebillingNotSupportedEvent(string obj)
    {
        Debug.Log("Billing not Supported");
        isBillingSupported = false;
    }    
    void HandlebillingSupportedEvent()
    {             
        Debug.Log("Billing Supported");
        // The inventory is queried only after billing support is confirmed.
        GoogleIAB.queryInventory(skus);
        isBillingSupported = true;
        
    }
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        _instance = this;
        lstPurchase = new List<GooglePurchase>();
        lstSkus = new List<GoogleSkuInfo>();
        GoogleIAB.init(key);        
    }
    public void Purchase(string sku)
    {
        if(!isBillingSupported)
        {
            return;
        }
        bool isSkuAlreadyPurchased = false;
        
        foreach (GooglePurchase purchase in lstPurchase)
        {
            if (purchase.productId == sku)
            {
                isSkuAlreadyPurchased = true;
                break;
            }
        }

        // An sku already owned according to the last inventory is consumed instead of bought
        // again.
        if(isSkuAlreadyPurchased)
        {
            ConsumeProduct(sku);
        }
        else
        {
            PurchaseProduct(sku);
        }
    }
    void PurchaseProduct(string sku)
    {
        GoogleIAB.purchaseProduct(sku);
        Debug.Log("purchase product:" + sku);
    }
    void ConsumeProduct(string sku)
    {
        GoogleIAB.consumeProduct(sku);
        Debug.Log("consume product:");
    }

    void HandlepurchaseSucceededEvent(GooglePurchase obj)
    {
        // Compared against skus[0], which is the remove-ads pack in the default array.
        if(obj.productId == skus[0])
        {
            AdController.RemoveAds();
        }
        // The static callbacks are null until a listener assigns them, hence the checks.
        if (OnPurchaseSucc != null)
        {
            OnPurchaseSucc(obj);
        }        
    }
    void HandlepurchaseFailedEvent(string obj)
    {
        if (OnPurchaseFail != null)
        {
            OnPurchaseFail(obj);
        }
    }   
}
