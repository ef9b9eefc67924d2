/*
 * Remove-ads purchase popup driven by StoreManager. While enabled it listens for purchase success
 * and failure, hides the banner ad, and fills its text and buttons from the first entry of
 * lstSkus, or shows an OK-only message when that list is empty. OnPurchase buys the first entry of
 * skus; a successful purchase with product id pack.removeads removes ads and switches the popup to
 * a thank-you state. Disabling unsubscribes, shows the banner again and logs the main screen.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class StoreScreen : MonoBehaviour {
 
	public GameObject btnCart;
	public GameObject btnYes;
	public GameObject btnNo;
	public GameObject btnOk;
	public UnityEngine.UI.Text txtIAP;
    public Animation m_animComp;

    void OnEnable() {
        m_animComp.Play("PopOpen");
        // Subscribing here and unsubscribing in OnDisable keeps the static events from reaching a
        // disabled popup.
        StoreManager.OnPurchaseSucc += HandlepurchaseSucceededEvent;
		StoreManager.OnPurchaseFail += HandlepurchaseFailedEvent;

        AdController.HideBannerAdmob();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
                                   .SetScreenName("StoreScreen"));
        // With no listed product there is no price to show, so only the OK button is offered.
        if (StoreManager._instance.lstSkus.Count == 0)
        {
            txtIAP.text = "No Purchase Availalbe.\nTry Later.";
			btnOk.SetActive (true);
			btnNo.SetActive (false);
			btnYes.SetActive (false);
        } else {
			btnOk.SetActive (false);
			btnNo.SetActive (true);
			btnYes.SetActive (true);
			txtIAP.text = "Do you want to Remove Ads for\n" + StoreManager._instance.lstSkus [0].priceCurrencyCode + " " + StoreManager._instance.lstSkus [0].price + " ?\nHelp support us by this.";
		}
    }
   
    void OnDisable()
    {
        StoreManager.OnPurchaseSucc -= HandlepurchaseSucceededEvent;
        StoreManager.OnPurchaseFail -= HandlepurchaseFailedEvent;
        AdController.ShowBannerAdmob();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
                                   .SetScreenName("MainScreen"));
    }

    public void OnPurchase()
    {
        // Buys the first entry of skus, a separate list from the lstSkus that supplied the price
        // text.
        StoreManager._instance.Purchase(StoreManager._instance.skus[0]);
        GoogleAnalyticsV4.instance.LogEvent("StoreScreen"
                                            , "User Interaction", "Purchase", 0);
    }

    void HandlepurchaseSucceededEvent(GooglePurchase obj)
    {
        // Only this product id removes ads; every success is still logged with its id.
        if (obj.productId == "pack.removeads")
        {
            RemoveAd();
        }
        GoogleAnalyticsV4.instance.LogEvent("IAP"
                            , "Product Purchase", "Success:" + obj.productId, 0);
    }

    void HandlepurchaseFailedEvent(string obj)
    {
        GoogleAnalyticsV4.instance.LogEvent("IAP"
                            , "Product Purchase", "Failed:" + obj, 0);
    }

    private void RemoveAd()
    {
        AdController.RemoveAds();
        txtIAP.text = "Congratulations!\n There will be no more ads shown.\n Thanks for supporting us.";
        btnNo.SetActive(false);
        btnYes.SetActive(false);
		// Also hides btnCart, which the opening code never shows or hides.
		btnCart.SetActive (false);
		btnOk.SetActive (true);
        GoogleAnalyticsV4.instance.LogEvent("StoreScreen"
                    ,"Product Purchase", "Ad Removed", 0);
    }

    public void OnClose()
    {
		AudioManager.instance.PlaySoundClip (AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("StoreScreen"
                            , "User Interaction", "Close", 0);
        m_animComp.Play("PopClose");
    }

    /// <summary>
    /// Deactivating runs OnDisable, which unsubscribes the purchase handlers and shows the banner
    /// again.
    /// </summary>
    public void ReturnResult() { gameObject.SetActive(false); }
}
